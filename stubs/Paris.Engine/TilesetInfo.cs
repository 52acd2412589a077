// Stand-in for the game engine: a tileset: image, tile size, collisions and animated tiles (only the fields its read-writer stores).
using System.Collections.Generic;

namespace Paris.Engine
{
    public class TilesetInfo
    {
        public int[] Collisions { get; set; } = new int[0];

        public int ImageHeight { get; set; }

        public string ImagePath { get; set; } = "";

        public int ImageWidth { get; set; }

        public List<TileAnimationInfo> TileAnimations { get; set; } = new List<TileAnimationInfo>();

        public int TileSize { get; set; }
    }
}
