// Stand-in for the game engine: a cutscene action (wait for context load action), as its read-writer (WaitForContextLoadActionReadWriter.cs) stores it.
namespace Paris.Engine.Cutscenes
{
    public class WaitForContextLoadAction : Paris.Engine.Cutscenes.CutsceneAction
    {
    }
}
