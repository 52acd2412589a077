// Stand-in for the game engine: a menu control (menu texture control), as its read-writer (MenuTextureControlReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Menu.Control
{
    public class MenuTextureControl : Paris.Engine.Menu.MenuObject
    {
        public Color Color { get; set; }

        public Vector2 Offset { get; set; }

        public string Path { get; set; } = "";

        public float Scale { get; set; }

        public bool VerticalFlip { get; set; }
    }
}
