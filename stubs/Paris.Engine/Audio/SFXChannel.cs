// Stand-in for the game engine: a channel sound effects play on.
namespace Paris.Engine.Audio
{
    public static class SFXChannel
    {
        /// <summary>What a full channel does with a new sound (stored as its number; no caller names a value).</summary>
        public enum PlayRule
        {
        }
    }
}
