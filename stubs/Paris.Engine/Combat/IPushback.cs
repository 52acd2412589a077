// Stand-in for the game engine: a combat role of a game object (IPushback).
namespace Paris.Engine.Combat
{
    public interface IPushback
    {
    }
}
