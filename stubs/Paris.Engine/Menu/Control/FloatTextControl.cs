// Stand-in for the game engine: a menu text that shows a number through a format string.
using Microsoft.Xna.Framework;
using Paris.Engine.Graphics;
using Paris.Engine.Graphics.Font;
using Paris.Engine.Types;

namespace Paris.Engine.Menu.Control
{
    public class FloatTextControl : MenuObject
    {
        public float Value { get; set; }

        public string FormatString { get; set; } = "{0}";

        public FontID TextFont { get; set; } = new FontID();

        public OptionalColorID TextColor { get; set; } = new OptionalColorID();

        /// <summary>The string shown: Value through FormatString.</summary>
        public string DisplayedString
        {
            get { return string.Format(FormatString, Value); }
        }

        public override Rectangle GetSelectionZone()
        {
            Vector2 size = Renderer.Singleton.MeasureString(TextFont.GetFontIndex(), DisplayedString);
            return new Rectangle((int)Position2D.X, (int)Position2D.Y, (int)size.X, (int)size.Y);
        }

        public Paris.Engine.Menu.TextCase Case { get; set; }

        public Paris.Engine.Types.OptionalColorID DropShadowColor { get; set; }

        public Vector2 DropShadowOffset { get; set; }

        public Paris.Engine.Localisation.LocID FormatLocID { get; set; } = new Paris.Engine.Localisation.LocID();

        public Paris.Engine.Types.OptionalColorID OutlineColor { get; set; }

        public float Scale { get; set; }

        public Paris.Engine.Graphics.Renderer.Alignment TextAlignement { get; set; }

        public Paris.Engine.Types.OptionalColorID TextGradientColor { get; set; }

        public Vector2 TextOffset { get; set; }
    }
}
