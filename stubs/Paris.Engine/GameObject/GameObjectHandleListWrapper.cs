// Stand-in for the game engine: one entry of a list of links to game objects.
namespace Paris.Engine.GameObject
{
    public class GameObjectHandleListWrapper
    {
        public GameObjectHandle Handle { get; set; }
    }
}
