// Stand-in for the game engine: a combat role of a game object (IHealthStat).
namespace Paris.Engine.Combat
{
    public interface IHealthStat
    {
    }
}
