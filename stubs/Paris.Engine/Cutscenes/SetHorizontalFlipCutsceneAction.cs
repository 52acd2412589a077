// Stand-in for the game engine: a cutscene action: set horizontal flip (only the fields its read-writer stores).
namespace Paris.Engine.Cutscenes
{
    public class SetHorizontalFlipCutsceneAction : CutsceneAction
    {
        public bool IsFlipped { get; set; }
    }
}
