// Stand-in for the game engine: an entry of a selection menu that shows a localised text in a style.
using Microsoft.Xna.Framework;
using Paris.Engine.Graphics.Font;
using Paris.Engine.Localisation;

namespace Paris.Engine.Menu.Control
{
    public class TextSelectionItem : SelectionItem
    {
        /// <summary>How the text of an entry looks when selected, unselected or disabled.</summary>
        public class TextSelectionStyle
        {
            public FontID Font { get; set; } = new FontID();

            public Color SelectedColor { get; set; } = Color.White;

            public Color UnselectedColor { get; set; } = Color.White;

            public Color DisabledColor { get; set; } = Color.White;

            public Color SelectedOutlineColor { get; set; } = Color.Black;

            public Color UnselectedOutlineColor { get; set; } = Color.Black;

            public Color DisabledOutlineColor { get; set; } = Color.Black;

            public Vector2 SelectedDropShadowOffset { get; set; }

            public Vector2 UnselectedDropShadowOffset { get; set; }

            public Vector2 DisabledDropShadowOffset { get; set; }

            public TextCase Case { get; set; }
        }

        public TextSelectionItem(LocID text, TextSelectionStyle style)
        {
            Text = text;
            Style = style;
        }

        public LocID Text { get; set; }

        public TextSelectionStyle Style { get; set; }
    }
}
