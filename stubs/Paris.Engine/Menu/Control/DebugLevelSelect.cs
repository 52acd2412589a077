// Stand-in for the game engine: a menu control (debug level select), as its read-writer (DebugLevelSelectReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Menu.Control
{
    public class DebugLevelSelect : Paris.Engine.Menu.GameMenu
    {
        public int HeadingFont { get; set; }

        public int MainFont { get; set; }
    }
}
