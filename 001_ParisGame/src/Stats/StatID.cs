namespace Paris.Game.Stats
{
    /// <summary>
    /// The game's own stats, by their index in GameStats.GAMESTAT_INFO.
    /// </summary>
    public static class StatID
    {
        public const int TotalAssistKills = 1;
        public const int TotalCollectables = 5;
        public const int PhFireDash = 14;
        public const int SmElectrifyDashing = 15;
        public const int BpCairoParries = 16;
        public const int ImAutoBotChargedShot = 17;
    }
}
