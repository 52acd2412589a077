// Stand-in for the game engine: a cutscene cast member: game object (only the fields its read-writer stores).
namespace Paris.Engine.Cutscenes
{
    public class GameObjectCutsceneCast : BasicGameObjectCutsceneCast
    {
        public string GameObjectName { get; set; } = "";
    }
}
