// Stand-in for the game engine: a tinted flash played over an object's sprite (its colours and timings are kept; nothing is drawn).
using Microsoft.Xna.Framework;
using Paris.Engine.Graphics.Shaders;

namespace Paris.Engine.Effects
{
    public class TintedFlashAnimation
    {
        public TintedFlashAnimation()
        {
        }

        /// <summary>A flash that steps through the colours, one every frameDuration seconds.</summary>
        public TintedFlashAnimation(TintedFlashMode mode, float frameDuration, Color[] colors)
        {
            Mode = mode;
            FrameDuration = frameDuration;
            Colors = colors;
        }

        public TintedFlashMode Mode { get; set; }

        public float FrameDuration { get; set; }

        public Color[] Colors { get; set; } = new Color[0];

        /// <summary>The timings of the flash's parts, in the order they are given.</summary>
        public float[] Durations { get; set; } = new float[0];

        /// <summary>Steps of the blend between the start and end colours (a smooth flash).</summary>
        public float BlendSteps { get; set; }

        /// <summary>Times a smooth flash repeats.</summary>
        public float Loops { get; set; }

        /// <summary>A flash that goes from one colour to the other.</summary>
        public static TintedFlashAnimation CreateLerp(TintedFlashMode mode, Color from, Color to, float fadeInDuration, float fadeOutDuration, float holdDuration)
        {
            return new TintedFlashAnimation
            {
                Mode = mode,
                Colors = new[] { from, to },
                Durations = new[] { fadeInDuration, fadeOutDuration, holdDuration }
            };
        }

        /// <summary>A flash that blends from a start pair of colours to an end pair.</summary>
        public static TintedFlashAnimation CreateSmoothFlash(TintedFlashMode mode, Color startColor1, Color startColor2, Color endColor1, Color endColor2,
            float startDuration, float startDelay, float blendDuration, float blendSteps, float holdDuration, float endDuration, float endDelay, float loops)
        {
            return new TintedFlashAnimation
            {
                Mode = mode,
                Colors = new[] { startColor1, startColor2, endColor1, endColor2 },
                Durations = new[] { startDuration, startDelay, blendDuration, holdDuration, endDuration, endDelay },
                BlendSteps = blendSteps,
                Loops = loops
            };
        }
    }
}
