// Stand-in for the game engine: a menu control: paint canvas (only the fields its read-writer stores).
using Microsoft.Xna.Framework;

namespace Paris.Engine.Menu.Control
{
    public class PaintCanvasControl : MenuObject
    {
        public int CanvasHeight { get; set; }

        public int CanvasPixelScale { get; set; }

        public int CanvasWidth { get; set; }

        public Color ClearCellColor { get; set; }

        public Color CursorColor { get; set; }

        public Paris.Engine.Audio.SoundID EraseSound { get; set; }

        public Color GridColor { get; set; }

        public int GridLineSize { get; set; }

        public Paris.Engine.Audio.SoundID MoveSound { get; set; }

        public Paris.Engine.Audio.SoundID PaintSound { get; set; }
    }
}
