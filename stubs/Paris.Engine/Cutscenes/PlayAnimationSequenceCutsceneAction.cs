// Stand-in for the game engine: a cutscene action: play animation sequence (only the fields its read-writer stores).
namespace Paris.Engine.Cutscenes
{
    public class PlayAnimationSequenceCutsceneAction : CutsceneAction
    {
        public string Animations { get; set; } = "";
    }
}
