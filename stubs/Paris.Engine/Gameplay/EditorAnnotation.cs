// Stand-in for the game engine: editor annotation, as its read-writer (EditorAnnotationReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Gameplay
{
    public class EditorAnnotation : Paris.Engine.GameObject2d
    {
        public Color Color { get; set; }

        public List<string> Text { get; set; } = new List<string>();
    }
}
