// Stand-in for the game engine: conversions between world units and pixels.
namespace Paris.Engine.Utilities
{
    public static class ConversionUnits
    {
        /// <summary>Pixels in a metre. The engine's own value is not known; 32 (a tile) is used.</summary>
        public const float PIXELS_PER_METER = 32f;
    }
}
