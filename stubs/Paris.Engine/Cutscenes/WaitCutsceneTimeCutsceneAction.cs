// Stand-in for the game engine: a cutscene action: wait cutscene time (only the fields its read-writer stores).
namespace Paris.Engine.Cutscenes
{
    public class WaitCutsceneTimeCutsceneAction : CutsceneAction
    {
        public float CutsceneTime { get; set; }
    }
}
