// Stand-in for the game engine: a cutscene action: alpha fade (only the fields its read-writer stores).
namespace Paris.Engine.Cutscenes
{
    public class AlphaFadeCutsceneAction : CutsceneAction
    {
        public FadeType AlphaFadeType { get; set; }

        public float Duration { get; set; }
    }
}
