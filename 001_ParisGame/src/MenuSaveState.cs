namespace Paris.Game
{
    /// <summary>
    /// Panels of the main menu reached from the game's own menus, which the main menu reopens on
    /// return (GameInfo.MainMenuSaveState).
    /// </summary>
    public static class MenuSaveState
    {
        public const int CosmicVault = 6;
        public const int Credits = 7;
    }
}
