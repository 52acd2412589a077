// Stand-in for the game engine: a menu text, localised (Text) or given as is (OverrideString).
using Microsoft.Xna.Framework;
using Paris.Engine.Graphics;
using Paris.Engine.Graphics.Font;
using Paris.Engine.Localisation;
using Paris.Engine.Types;

namespace Paris.Engine.Menu.Control
{
    public class MenuTextControl : MenuObject
    {
        public LocID Text { get; set; } = new LocID();

        /// <summary>When set, shown instead of Text.</summary>
        public string OverrideString { get; set; }

        public FontID TextFont { get; set; } = new FontID();

        public OptionalColorID TextColor { get; set; } = new OptionalColorID();

        public OptionalColorID TextGradientColor { get; set; } = new OptionalColorID();

        public OptionalColorID OutlineColor { get; set; } = new OptionalColorID(Color.Black);

        public OptionalColorID DropShadowColor { get; set; } = new OptionalColorID(Color.Black);

        public Vector2 DropShadowOffset { get; set; }

        public TextCase Case { get; set; }

        public Renderer.Alignment TextAlignement { get; set; }

        public int MaxLinesShown { get; set; } = int.MaxValue;

        public int FirstLineShown { get; set; }

        /// <summary>The string shown: OverrideString when set, else Text's localised string.</summary>
        public string DisplayedString
        {
            get { return OverrideString ?? LocManager.Singleton.GetString(Text.ID); }
        }

        public Vector2 GetSize()
        {
            return Renderer.Singleton.MeasureString(TextFont.GetFontIndex(), DisplayedString ?? "");
        }

        public override Rectangle GetSelectionZone()
        {
            Vector2 size = GetSize();
            return new Rectangle((int)Position2D.X, (int)Position2D.Y, (int)size.X, (int)size.Y);
        }

        public bool KeepInSafeFrame { get; set; }

        public int LineBreakSize { get; set; }

        public float Scale { get; set; }
    }
}
