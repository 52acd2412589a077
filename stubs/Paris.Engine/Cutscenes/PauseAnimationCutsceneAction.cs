// Stand-in for the game engine: a cutscene action (pause animation cutscene action), as its read-writer (PauseAnimationCutsceneActionReadWriter.cs) stores it.
namespace Paris.Engine.Cutscenes
{
    public class PauseAnimationCutsceneAction : Paris.Engine.Cutscenes.CutsceneAction
    {
    }
}
