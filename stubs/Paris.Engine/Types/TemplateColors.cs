// Stand-in for the game engine: template colors, as its read-writer (TemplateColorsReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Types
{
    public class TemplateColors
    {
        public Color Color { get; set; }

        public string Name { get; set; } = "";
    }
}
