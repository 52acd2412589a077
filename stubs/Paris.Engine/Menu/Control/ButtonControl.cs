// Stand-in for the game engine: a menu button bound to a menu action of the controller.
using Microsoft.Xna.Framework;
namespace Paris.Engine.Menu.Control
{
    public class ButtonControl : MenuObject
    {
        public MenuAction Action { get; set; }

        public Paris.Engine.Graphics.Renderer.Alignment Alignement { get; set; }

        public Paris.Engine.Menu.TextCase Case { get; set; }

        public Paris.Engine.Types.OptionalColorID DropShadowColor { get; set; }

        public Vector2 DropShadowOffset { get; set; }

        public Paris.Engine.Types.OptionalColorID DropShadowOutlineColor { get; set; }

        public int LineBreakSize { get; set; }

        public Paris.Engine.Types.OptionalColorID OutlineColor { get; set; }

        public string OverrideString { get; set; } = "";

        public Paris.Engine.Localisation.LocID Text { get; set; } = new Paris.Engine.Localisation.LocID();

        public Paris.Engine.Types.OptionalColorID TextColor { get; set; }

        public Paris.Engine.Graphics.Font.FontID TextFont { get; set; }

        public Paris.Engine.Types.OptionalColorID TextGradientColor { get; set; }
    }
}
