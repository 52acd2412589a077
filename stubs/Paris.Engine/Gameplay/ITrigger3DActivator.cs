// Stand-in for the game engine: an object that can set off 3D triggers by entering them.
namespace Paris.Engine.Gameplay
{
    public interface ITrigger3DActivator
    {
    }
}
