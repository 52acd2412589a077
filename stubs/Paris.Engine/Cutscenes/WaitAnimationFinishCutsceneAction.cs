// Stand-in for the game engine: a cutscene action: wait animation finish (only the fields its read-writer stores).
namespace Paris.Engine.Cutscenes
{
    public class WaitAnimationFinishCutsceneAction : CutsceneAction
    {
    }
}
