// Stand-in for the game engine: a cutscene action: spawn player (only the fields its read-writer stores).
namespace Paris.Engine.Cutscenes
{
    public class SpawnPlayerCutsceneAction : BasicSpawnGameObjectCutsceneAction
    {
    }
}
