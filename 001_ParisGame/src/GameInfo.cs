using Paris.Engine.Data;
using Paris.Engine.Stages;
using Paris.Game.Data;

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

        /// <summary>The difficulty being played.</summary>
        public Difficulty DifficultySetting { get; set; } = Difficulty.Normal;

        /// <summary>The stage being played, or null.</summary>
        public StageData CurrentStageData { get; set; }

        /// <summary>The results of the last stage played, or null before any stage ended.</summary>
        public LevelCompletedExtraInfo LevelCompletionInfo { get; set; }

        /// <summary>The panel the main menu opens on when it is next shown.</summary>
        public int MainMenuSaveState { get; set; }

        /// <summary>The continues left in the arcade run.</summary>
        public int ArcadeContinuesLeft { get; set; }

        /// <summary>Starts a new arcade run: its continues as the settings give them for the difficulty.</summary>
        public void ResetArcade()
        {
            ArcadeContinuesLeft = GameSettings.Singleton.ArcadeStartingContinueCount.Get(DifficultySetting);
        }
    }
}
