// Stand-in for the game engine: a cutscene action: set visibility (only the fields its read-writer stores).
namespace Paris.Engine.Cutscenes
{
    public class SetVisibilityCutsceneAction : CutsceneAction
    {
        public bool IsVisible { get; set; }
    }
}
