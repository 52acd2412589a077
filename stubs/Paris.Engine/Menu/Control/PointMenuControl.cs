// Stand-in for the game engine: a menu control: point menu (only the fields its read-writer stores).
namespace Paris.Engine.Menu.Control
{
    public class PointMenuControl : MenuObject
    {
        public Paris.Engine.Graphics.Animations.AnimationID ActiveAnimation { get; set; }

        public string AnimationPath { get; set; } = "";

        public Paris.Engine.Graphics.Animations.AnimationID ArrowAnimation { get; set; }

        public int ArrowOffset { get; set; }

        public bool DrawArrow { get; set; }

        public Paris.Engine.Graphics.Animations.AnimationID GrayedAnimation { get; set; }

        public int MaxValue { get; set; }

        public int PointOffset { get; set; }
    }
}
