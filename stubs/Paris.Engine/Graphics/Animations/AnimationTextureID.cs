// Stand-in for the game engine: animation texture id, as its read-writer (AnimationTextureIDReadWriter.cs) stores it.
namespace Paris.Engine.Graphics.Animations
{
    public class AnimationTextureID : Paris.Engine.Graphics.Animations.BaseAnimationCollectionID
    {
    }
}
