namespace Paris.Game.Data
{
    /// <summary>
    /// IDs of the game's own cheats, as the cheat manager knows them.
    /// </summary>
    public enum CheatCodeId
    {
        UnlockAllCharacters
    }
}
