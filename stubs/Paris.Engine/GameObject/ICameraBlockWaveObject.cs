// Stand-in for the game engine: an object that holds the camera while its wave is fought.
namespace Paris.Engine.GameObject
{
    public interface ICameraBlockWaveObject
    {
    }
}
