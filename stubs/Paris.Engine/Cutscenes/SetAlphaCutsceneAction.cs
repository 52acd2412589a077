// Stand-in for the game engine: a cutscene action: set alpha (only the fields its read-writer stores).
namespace Paris.Engine.Cutscenes
{
    public class SetAlphaCutsceneAction : CutsceneAction
    {
        public float Alpha { get; set; }
    }
}
