// Stand-in for the game engine: what every game object in a scene is.
namespace Paris.Engine
{
    public interface IGameObject
    {
    }
}
