namespace Paris.Game
{
    /// <summary>
    /// Cheats the game checks as on/off flags, under their cheat IDs (after AppSettings.CheatIDs).
    /// </summary>
    public enum CheatFlag
    {
        /// <summary>Players take no damage.</summary>
        IMMORTLE = 22
    }
}
