// Stand-in for the game engine: asset pack item, as its read-writer (AssetPackItemReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.AssetPacks
{
    public class AssetPackItem
    {
        public string OriginalPath { get; set; } = "";

        public string ReplacementPath { get; set; } = "";
    }
}
