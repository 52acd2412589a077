// Stand-in for the game engine: names a texture of an animation set (only the fields its read-writer stores).
namespace Paris.Engine.Graphics.Animations
{
    public class AnimationTextureID : BaseAnimationCollectionID
    {
    }
}
