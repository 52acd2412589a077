// Stand-in for the game engine: a cutscene action (unpause animation cutscene action), as its read-writer (UnpauseAnimationCutsceneActionReadWriter.cs) stores it.
namespace Paris.Engine.Cutscenes
{
    public class UnpauseAnimationCutsceneAction : Paris.Engine.Cutscenes.CutsceneAction
    {
    }
}
