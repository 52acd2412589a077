// Stand-in for the game engine: one entry of a selection menu.
using Microsoft.Xna.Framework;
using Paris.Engine.Graphics;

namespace Paris.Engine.Menu.Control
{
    public class SelectionItem
    {
        public Vector2 Position2D { get; set; }

        /// <summary>What the game hangs on the entry.</summary>
        public object Tag { get; set; }

        /// <summary>A hidden entry is not shown and cannot be selected.</summary>
        public bool Hidden { get; set; }

        public Renderer.Alignment Alignement { get; set; }
    }
}
