// Stand-in for the game engine: a cutscene action: pause animation (only the fields its read-writer stores).
namespace Paris.Engine.Cutscenes
{
    public class PauseAnimationCutsceneAction : CutsceneAction
    {
    }
}
