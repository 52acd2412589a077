namespace Paris.Game
{
    /// <summary>
    /// The game's application settings: the IDs of the debug cheats the game reacts to (the cheat
    /// manager names a cheat by its int ID in its activation messages).
    /// </summary>
    public static class AppSettings
    {
        public static class CheatIDs
        {
            public const int MinHPPlayer = 1;
            public const int KillPlayer = 2;
            public const int PlayerLoseHP = 3;
            public const int KillPlayerAllLocal = 4;
            public const int PlayerLoseHPAllLocal = 5;
            public const int KillEnemies = 6;
            public const int InstaGibEnemies = 7;
            public const int KillEnemiesNoES = 8;
            public const int KillEnemy = 9;
            public const int KillEnemy10Armo = 10;
            public const int MinHPEnemies = 11;
            public const int AddZeroEnergy = 12;
            public const int RemoveZeroEnergy = 13;
            public const int AddFullEnergy = 14;
            public const int RemoveAllEnergy = 15;
            public const int AddComboPoint = 16;
            public const int Add1000Points = 17;
            public const int SwapPalettePlayer = 18;
            public const int LevelUpXP = 19;
            public const int ResetPlayerXP = 20;
            public const int RenderSprites = 21;
        }
    }
}
