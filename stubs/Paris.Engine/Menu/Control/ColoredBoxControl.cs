// Stand-in for the game engine: a menu control: colored box (only the fields its read-writer stores).
using Microsoft.Xna.Framework;

namespace Paris.Engine.Menu.Control
{
    public class ColoredBoxControl : MenuObject
    {
        public Color Color { get; set; }

        public Rectangle Dimensions { get; set; }

        public Color OutlineColor { get; set; }
    }
}
