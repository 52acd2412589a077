// Stand-in for the game engine: an animated tile of a tileset.
using Microsoft.Xna.Framework;

namespace Paris.Engine
{
    public class TileAnimationInfo
    {
        public float Delay { get; set; }

        public int FrameCount { get; set; }

        public string Name { get; set; } = "";

        public Point Size { get; set; }

        public int TileIndex { get; set; }
    }
}
