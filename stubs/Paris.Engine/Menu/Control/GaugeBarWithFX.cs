// Stand-in for the game engine: a menu control: gauge bar with fx (only the fields its read-writer stores).
using Microsoft.Xna.Framework;

namespace Paris.Engine.Menu.Control
{
    public class GaugeBarWithFX : GaugeBar
    {
        public Color FlashOnFill { get; set; }

        public float FlashOnFillDuration { get; set; }

        public Color GainColor { get; set; }

        public float GainDuration { get; set; }

        public Color GainFlashColor { get; set; }

        public float GainFlashDuration { get; set; }

        public Color LossColor { get; set; }

        public float LossDuration { get; set; }

        public Color LossFlashColor { get; set; }

        public float LossFlashDuration { get; set; }
    }
}
