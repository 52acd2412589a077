// Stand-in for the game engine: a menu control (debug multiplayer menu), as its read-writer (DebugMultiplayerMenuReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Menu
{
    public class DebugMultiplayerMenu : Paris.Engine.Menu.GameMenu
    {
        public int HeadingFont { get; set; }

        public int MainFont { get; set; }
    }
}
