// Stand-in for the game engine: the playfield flags under the names the height map's coverage uses.
namespace Paris.Engine
{
    public static class CoveragePoints
    {
        public const PlayfieldFlag PIT = PlayfieldFlag.Pit;
    }
}
