// Stand-in for the game engine: a cutscene action: set active (only the fields its read-writer stores).
namespace Paris.Engine.Cutscenes
{
    public class SetActiveCutsceneAction : CutsceneAction
    {
        public bool Active { get; set; }
    }
}
