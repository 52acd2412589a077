// Stand-in for the game engine: a cutscene action (block forever cutscene action), as its read-writer (BlockForeverCutsceneActionReadWriter.cs) stores it.
namespace Paris.Engine.Cutscenes
{
    public class BlockForeverCutsceneAction : Paris.Engine.Cutscenes.CutsceneAction
    {
    }
}
