// Stand-in for the game engine: a cutscene action: spawn game object (only the fields its read-writer stores).
namespace Paris.Engine.Cutscenes
{
    public class SpawnGameObjectCutsceneAction : BasicSpawnGameObjectCutsceneAction
    {
        public string GameObjectPath { get; set; } = "";

        public int GameObjectPoolSize { get; set; }
    }
}
