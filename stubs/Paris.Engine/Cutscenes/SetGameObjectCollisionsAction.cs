// Stand-in for the game engine: a cutscene action: set game object collisions (only the fields its read-writer stores).
namespace Paris.Engine.Cutscenes
{
    public class SetGameObjectCollisionsAction : CutsceneAction
    {
        public bool EnableCollisions { get; set; }
    }
}
