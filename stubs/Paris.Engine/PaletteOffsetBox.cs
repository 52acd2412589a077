// Stand-in for the game engine: a box of a sprite with the palette offset used to draw it.
using Microsoft.Xna.Framework;

namespace Paris.Engine
{
    public class PaletteOffsetBox
    {
        public Rectangle Box { get; set; }

        public int PaletteOffset { get; set; }

        public static implicit operator PaletteOffsetBox(Rectangle box)
        {
            return new PaletteOffsetBox { Box = box };
        }
    }
}
