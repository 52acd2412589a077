// Stand-in for the game engine: a side.
namespace Paris.Engine.Data
{
    public enum Direction
    {
        Left,
        Right
    }
}
