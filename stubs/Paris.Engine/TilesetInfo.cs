// Stand-in for the game engine: tileset info, as its read-writer (TilesetInfoReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine
{
    public class TilesetInfo
    {
        public int[] Collisions { get; set; }

        public int ImageHeight { get; set; }

        public string ImagePath { get; set; } = "";

        public int ImageWidth { get; set; }

        public List<Paris.Engine.TileAnimationInfo> TileAnimations { get; set; } = new List<Paris.Engine.TileAnimationInfo>();

        public int TileSize { get; set; }
    }
}
