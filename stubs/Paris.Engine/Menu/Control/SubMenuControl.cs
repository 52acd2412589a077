// Stand-in for the game engine: a menu control (sub menu control), as its read-writer (SubMenuControlReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Menu.Control
{
    public class SubMenuControl : Paris.Engine.Menu.MenuObject
    {
        public string MenuPath { get; set; } = "";
    }
}
