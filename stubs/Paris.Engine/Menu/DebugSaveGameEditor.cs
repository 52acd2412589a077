// Stand-in for the game engine: a menu control (debug save game editor), as its read-writer (DebugSaveGameEditorReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Menu
{
    public class DebugSaveGameEditor : Paris.Engine.Menu.GameMenu
    {
        public int HeadingFont { get; set; }

        public int MainFont { get; set; }
    }
}
