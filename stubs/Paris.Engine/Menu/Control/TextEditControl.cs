// Stand-in for the game engine: a menu control: text edit (only the fields its read-writer stores).
using Microsoft.Xna.Framework;

namespace Paris.Engine.Menu.Control
{
    public class TextEditControl : MenuObject
    {
        public Paris.Engine.Audio.SoundID AddSound { get; set; }

        public bool AllowCancelToRemoveCharacter { get; set; }

        public bool AllowNumbers { get; set; }

        public bool AllowSpaces { get; set; }

        public Vector2 CursorOffset { get; set; }

        public Vector2 CursorSize { get; set; }

        public Paris.Engine.Audio.SoundID DeleteSound { get; set; }

        public int MaxCharacters { get; set; }

        public int MinCharacters { get; set; }

        public Paris.Engine.Audio.SoundID MoveSound { get; set; }

        public bool OnlyUppercase { get; set; }

        public Paris.Engine.Types.OptionalColorID TextColor { get; set; }

        public Paris.Engine.Graphics.Font.FontID TextFont { get; set; }

        public Paris.Engine.Localisation.LocID Watermark { get; set; } = new Paris.Engine.Localisation.LocID();

        public Color WatermarkColor { get; set; }
    }
}
