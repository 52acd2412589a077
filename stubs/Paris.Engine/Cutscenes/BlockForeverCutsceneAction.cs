// Stand-in for the game engine: a cutscene action: block forever (only the fields its read-writer stores).
namespace Paris.Engine.Cutscenes
{
    public class BlockForeverCutsceneAction : CutsceneAction
    {
    }
}
