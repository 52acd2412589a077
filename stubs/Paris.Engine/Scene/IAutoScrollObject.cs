// Stand-in for the game engine: an object carried along by an auto-scrolling scene.
namespace Paris.Engine.Scene
{
    public interface IAutoScrollObject
    {
    }
}
