// Stand-in for the game engine: the engine's settings.
using Microsoft.Xna.Framework;

namespace Paris.Engine.Data
{
    public class EngineSettings : GlobalSettings
    {
        public EngineSettings()
        {
            Singleton = this;
        }

        public static EngineSettings Singleton { get; private set; }

        /// <summary>The size of the game's screen before scaling, in pixels.</summary>
        public Vector2 GameResolution { get; set; } = new Vector2(480, 270);
    }
}
