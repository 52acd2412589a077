// Stand-in for the game engine: a note placed in a scene in the editor (only the fields its read-writer stores).
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Gameplay
{
    public class EditorAnnotation : GameObject2d
    {
        public Color Color { get; set; }

        public List<string> Text { get; set; } = new List<string>();
    }
}
