// Stand-in for the game engine: a named colour of the engine settings (only the fields its read-writer stores).
using Microsoft.Xna.Framework;

namespace Paris.Engine.Types
{
    public class TemplateColors
    {
        public Color Color { get; set; }

        public string Name { get; set; } = "";
    }
}
