// Stand-in for the game engine: a menu control: cursor (only the fields its read-writer stores).
using Microsoft.Xna.Framework;

namespace Paris.Engine.Menu.Control
{
    public class CursorControl : ColoredBoxControl
    {
        public float BlinkTimeOff { get; set; }

        public float BlinkTimeOn { get; set; }

        public Vector2 Offset { get; set; }
    }
}
