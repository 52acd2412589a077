// Stand-in for the game engine: a cutscene action: play animation (only the fields its read-writer stores).
namespace Paris.Engine.Cutscenes
{
    public class PlayAnimationCutsceneAction : CutsceneAction
    {
        public Paris.Engine.Graphics.Animations.AnimationID Animation { get; set; }

        public string AnimationName { get; set; } = "";

        public int Loop { get; set; }
    }
}
