// Stand-in for the game engine: a combat role of a game object (IDamageTaker).
namespace Paris.Engine.Combat
{
    public interface IDamageTaker
    {
    }
}
