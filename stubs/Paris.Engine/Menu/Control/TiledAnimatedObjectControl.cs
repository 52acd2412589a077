// Stand-in for the game engine: a menu control: tiled animated object (only the fields its read-writer stores).
using Microsoft.Xna.Framework;

namespace Paris.Engine.Menu.Control
{
    public class TiledAnimatedObjectControl : AnimatedObjectControl
    {
        public Vector2 Repeat { get; set; }

        public Vector2 ScrollSpeed { get; set; }

        public Vector2 TileOffset { get; set; }
    }
}
