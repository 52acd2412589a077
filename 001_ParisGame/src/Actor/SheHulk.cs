namespace Paris.Game.Actor
{
    /// <summary>
    /// A playable hero known only from its data: its passive's melee hit count and added damage,
    /// and its achievement's combo.
    /// </summary>
    public class SheHulk : Player
    {
        #region Fields

        public int AchievementComboRequirement { get; set; }
        public float PassiveMeleeAdditionalDamage { get; set; }
        public int PassiveMeleeCount { get; set; }

        #endregion
    }
}
