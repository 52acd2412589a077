// Stand-in for the game engine: a combat role of a game object (IShakable).
namespace Paris.Engine.Combat
{
    public interface IShakable
    {
    }
}
