// Stand-in for the game engine: a cutscene action: despawn (only the fields its read-writer stores).
namespace Paris.Engine.Cutscenes
{
    public class DespawnCutsceneAction : CutsceneAction
    {
    }
}
