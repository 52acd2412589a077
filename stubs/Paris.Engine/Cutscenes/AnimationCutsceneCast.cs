// Stand-in for the game engine: a cutscene cast member: animation (only the fields its read-writer stores).
namespace Paris.Engine.Cutscenes
{
    public class AnimationCutsceneCast : CutsceneCast
    {
        public string AnimationSet { get; set; } = "";

        public bool RenderFlashTexture { get; set; }

        public Paris.Engine.Graphics.Animations.AnimationID StartAnimation { get; set; }

        public bool StartHorizontalFlipped { get; set; }
    }
}
