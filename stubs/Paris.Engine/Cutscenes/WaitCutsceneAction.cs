// Stand-in for the game engine: a cutscene action: wait (only the fields its read-writer stores).
namespace Paris.Engine.Cutscenes
{
    public class WaitCutsceneAction : CutsceneAction
    {
        public float Duration { get; set; }
    }
}
