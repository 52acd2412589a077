// Stand-in for the game engine: a cutscene action (wait animation finish cutscene action), as its read-writer (WaitAnimationFinishCutsceneActionReadWriter.cs) stores it.
namespace Paris.Engine.Cutscenes
{
    public class WaitAnimationFinishCutsceneAction : Paris.Engine.Cutscenes.CutsceneAction
    {
    }
}
