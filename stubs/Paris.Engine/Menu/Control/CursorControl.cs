// Stand-in for the game engine: a menu control (cursor control), as its read-writer (CursorControlReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Menu.Control
{
    public class CursorControl : Paris.Engine.Menu.Control.ColoredBoxControl
    {
        public float BlinkTimeOff { get; set; }

        public float BlinkTimeOn { get; set; }

        public Vector2 Offset { get; set; }
    }
}
