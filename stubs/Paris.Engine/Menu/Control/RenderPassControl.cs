// Stand-in for the game engine: a menu control: render pass (only the fields its read-writer stores).
using Microsoft.Xna.Framework;

namespace Paris.Engine.Menu.Control
{
    public class RenderPassControl : MenuObject
    {
        public Vector2 RenderPassOffset { get; set; }
    }
}
