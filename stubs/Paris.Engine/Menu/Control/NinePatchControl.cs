// Stand-in for the game engine: a box drawn from a nine-patch texture. Nothing is drawn here.
using Microsoft.Xna.Framework;

namespace Paris.Engine.Menu.Control
{
    public class NinePatchControl : MenuObject
    {
        public string TexturePath { get; set; }

        public uint MarginLeft { get; set; }

        public uint MarginRight { get; set; }

        public uint MarginTop { get; set; }

        public uint MarginBottom { get; set; }

        public Rectangle Size { get; set; }

        public bool StretchMiddle { get; set; }
    }
}
