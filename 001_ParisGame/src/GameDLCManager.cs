namespace Paris.Game
{
    /// <summary>
    /// The downloadable content the player owns, as the platform reports it. Headless, there is no
    /// platform store: no content is reported owned, so every DLC stays locked.
    /// </summary>
    public class GameDLCManager
    {
        public static GameDLCManager Singleton { get; } = new GameDLCManager();

        /// <summary>Whether ownership has been asked of the platform.</summary>
        public bool Initialised { get; private set; }

        public void Init()
        {
            Initialised = true;
        }

        public void Reset()
        {
        }

        /// <summary>Whether the platform reports the content as owned: it reports none.</summary>
        public bool IsUnlocked(string dlcID)
        {
            return false;
        }
    }
}
