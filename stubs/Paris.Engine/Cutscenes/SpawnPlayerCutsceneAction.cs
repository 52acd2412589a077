// Stand-in for the game engine: a cutscene action (spawn player cutscene action), as its read-writer (SpawnPlayerCutsceneActionReadWriter.cs) stores it.
namespace Paris.Engine.Cutscenes
{
    public class SpawnPlayerCutsceneAction : Paris.Engine.Cutscenes.BasicSpawnGameObjectCutsceneAction
    {
    }
}
