// Stand-in for the game engine: a cutscene action: wait for context load (only the fields its read-writer stores).
namespace Paris.Engine.Cutscenes
{
    public class WaitForContextLoadAction : CutsceneAction
    {
    }
}
