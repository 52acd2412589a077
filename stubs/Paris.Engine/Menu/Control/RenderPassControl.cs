// Stand-in for the game engine: a menu control (render pass control), as its read-writer (RenderPassControlReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Menu.Control
{
    public class RenderPassControl : Paris.Engine.Menu.MenuObject
    {
        public Vector2 RenderPassOffset { get; set; }
    }
}
