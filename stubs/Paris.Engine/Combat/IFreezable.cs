// Stand-in for the game engine: a combat role of a game object (IFreezable).
namespace Paris.Engine.Combat
{
    public interface IFreezable
    {
    }
}
