// Stand-in for the game engine: a cutscene action: set animation texture (only the fields its read-writer stores).
namespace Paris.Engine.Cutscenes
{
    public class SetAnimationTextureCutsceneAction : CutsceneAction
    {
        public Paris.Engine.Graphics.Animations.AnimationTextureID TextureID { get; set; }
    }
}
