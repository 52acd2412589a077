namespace Paris.Game.Data
{
    /// <summary>
    /// One player's results of a finished stage: score, best combo, award and the XP its two heroes
    /// started the stage with.
    /// </summary>
    public class LevelCompletedPlayerExtraInfo
    {
        public int Score { get; set; }

        public int BestCombo { get; set; }

        public LevelAwards LevelAward { get; set; } = LevelAwards.Count;

        public int MainHeroID { get; set; } = -1;

        public int MainHeroPaletteID { get; set; }

        public int MainStartXP { get; set; }

        public int SecondaryHeroID { get; set; } = -1;

        public int SecondaryHeroPaletteID { get; set; }

        public int SecondaryStartXP { get; set; }
    }
}
