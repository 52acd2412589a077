namespace Paris.Game
{
    /// <summary>
    /// What the game keeps between its contexts: the mode being played and pending requests.
    /// </summary>
    public class GameInfo
    {
        public static GameInfo Singleton { get; } = new GameInfo();

        public GameMode GameMode { get; set; } = GameMode.Story;

        /// <summary>Set when the language changed: the language packs are swapped at the next return to the logo or main menu.</summary>
        public bool ReloadAssetPacksOnReturnToTitle { get; set; }
    }
}
