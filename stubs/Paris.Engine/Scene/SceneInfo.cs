// Stand-in for the game engine: an object of a scene that runs the scene's own rules (reset and tick with it).
namespace Paris.Engine.Scene
{
    public class SceneInfo : GameObject2d
    {
    }
}
