// Stand-in for the game engine: the kind of a collision tile (stored as its number; no caller names a value).
namespace Paris.Engine.Physic
{
    public enum TileIds
    {
    }
}
