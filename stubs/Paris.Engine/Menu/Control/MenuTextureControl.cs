// Stand-in for the game engine: a menu control: menu texture (only the fields its read-writer stores).
using Microsoft.Xna.Framework;

namespace Paris.Engine.Menu.Control
{
    public class MenuTextureControl : MenuObject
    {
        public Color Color { get; set; }

        public Vector2 Offset { get; set; }

        public string Path { get; set; } = "";

        public float Scale { get; set; }

        public bool VerticalFlip { get; set; }
    }
}
