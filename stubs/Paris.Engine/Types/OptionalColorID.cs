// Stand-in for the game engine: a colour that is either a named colour of the palette or, when no
// name is given, a plain colour.
using Microsoft.Xna.Framework;

namespace Paris.Engine.Types
{
    public class OptionalColorID
    {
        public OptionalColorID()
        {
        }

        public OptionalColorID(Color colorWhenEmpty)
        {
            ColorWhenEmpty = colorWhenEmpty;
        }

        public Color ColorWhenEmpty { get; set; } = Color.White;

        public Paris.Engine.Types.ColorID NamedColor { get; set; }
    }
}
