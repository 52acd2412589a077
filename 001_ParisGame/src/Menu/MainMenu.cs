using Paris.Engine.Menu;

namespace Paris.Game.Menu
{
    /// <summary>
    /// The main menu, reached after the logos and the opening video.
    /// </summary>
    public class MainMenu : MenuContext
    {
        /// <summary>
        /// The panels the main menu reopens on when a menu of the game returns to it
        /// (GameInfo.MainMenuSaveState; the others are in MenuSaveState, and CorpsFiles uses 5).
        /// </summary>
        public static class SaveState
        {
            public const int BaseMainPanels = 0;
            public const int MainPanelHeroListOpen = 1;
        }
    }
}
