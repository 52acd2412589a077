// Stand-in for the game engine: a menu control (bordered group control), as its read-writer (BorderedGroupControlReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Menu.Control
{
    public class BorderedGroupControl : Paris.Engine.Menu.Control.GroupControl
    {
        public int BorderBottom { get; set; }

        public Color BorderColor { get; set; }

        public int BorderLeft { get; set; }

        public int BorderRight { get; set; }

        public int BorderTop { get; set; }
    }
}
