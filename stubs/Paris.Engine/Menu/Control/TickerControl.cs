// Stand-in for the game engine: a menu control (ticker control), as its read-writer (TickerControlReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Menu.Control
{
    public class TickerControl : Paris.Engine.Menu.MenuObject
    {
        public float OffsetBetweenMessages { get; set; }

        public float Speed { get; set; }

        public Paris.Engine.Types.OptionalColorID TextColor { get; set; }

        public Paris.Engine.Graphics.Font.FontID TextFont { get; set; }
    }
}
