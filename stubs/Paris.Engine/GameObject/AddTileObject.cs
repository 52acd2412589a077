// Stand-in for the game engine: add tile object, as its read-writer (AddTileObjectReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.GameObject
{
    public class AddTileObject : Paris.Engine.GameObject2d
    {
        public Paris.Engine.Physic.TileIds TileType { get; set; }

        public Rectangle Zone { get; set; }
    }
}
