// Stand-in for the game engine: a cutscene action: fade playfield ambient colors (only the fields its read-writer stores).
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class FadePlayfieldAmbientColorsAction : CutsceneAction
    {
        public Color BackgroundColorEnd { get; set; }

        public bool BackgroundColorFromCurrent { get; set; }

        public Color BackgroundColorStart { get; set; }

        public float Duration { get; set; }

        public Color ForegroundColorEnd { get; set; }

        public bool ForegroundColorFromCurrent { get; set; }

        public Color ForegroundColorStart { get; set; }
    }
}
