// Stand-in for the game engine: a bar filled to a ratio.
using Microsoft.Xna.Framework;

namespace Paris.Engine.Menu.Control
{
    public class GaugeBar : MenuObject
    {
        public Rectangle BarRegion { get; set; }

        public Rectangle BackgroundRegion { get; set; }

        public float Ratio { get; private set; }

        public virtual void SetRatio(float ratio)
        {
            Ratio = ratio;
        }

        public Color BackgroundColor { get; set; }

        public string BackgroundPath { get; set; } = "";

        public Color BarColor { get; set; }

        public string BarPath { get; set; } = "";

        public float EditorRatio { get; set; }

        public float IncrementWhenControlled { get; set; }

        public bool StretchBarTexture { get; set; }
    }
}
