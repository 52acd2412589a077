// Stand-in for the game engine: a menu control (colored box control), as its read-writer (ColoredBoxControlReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Menu.Control
{
    public class ColoredBoxControl : Paris.Engine.Menu.MenuObject
    {
        public Color Color { get; set; }

        public Rectangle Dimensions { get; set; }

        public Color OutlineColor { get; set; }
    }
}
