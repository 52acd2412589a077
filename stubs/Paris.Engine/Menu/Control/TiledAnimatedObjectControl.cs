// Stand-in for the game engine: a menu control (tiled animated object control), as its read-writer (TiledAnimatedObjectControlReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Menu.Control
{
    public class TiledAnimatedObjectControl : Paris.Engine.Menu.Control.AnimatedObjectControl
    {
        public Vector2 Repeat { get; set; }

        public Vector2 ScrollSpeed { get; set; }

        public Vector2 TileOffset { get; set; }
    }
}
