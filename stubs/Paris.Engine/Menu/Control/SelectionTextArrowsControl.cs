// Stand-in for the game engine: a menu control: selection text arrows (only the fields its read-writer stores).
using Microsoft.Xna.Framework;

namespace Paris.Engine.Menu.Control
{
    public class SelectionTextArrowsControl : MenuTextControl
    {
        public Paris.Engine.Graphics.Animations.AnimationID ArrowLeftUpAnim { get; set; }

        public Vector2 ArrowLeftUpOffset { get; set; }

        public Paris.Engine.Graphics.Animations.AnimationID ArrowRightDownAnim { get; set; }

        public Vector2 ArrowRightDownOffset { get; set; }

        public string ArrowsAnimPath { get; set; } = "";

        public bool IsHorizontal { get; set; }
    }
}
