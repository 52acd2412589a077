// Stand-in for the game engine: a menu control: bordered group (only the fields its read-writer stores).
using Microsoft.Xna.Framework;

namespace Paris.Engine.Menu.Control
{
    public class BorderedGroupControl : GroupControl
    {
        public int BorderBottom { get; set; }

        public Color BorderColor { get; set; }

        public int BorderLeft { get; set; }

        public int BorderRight { get; set; }

        public int BorderTop { get; set; }
    }
}
