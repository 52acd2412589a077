namespace Paris.Game.Actor
{
    /// <summary>
    /// A playable hero known only from its data: its morale passive's energy regeneration and added
    /// team-assist damage.
    /// </summary>
    public class CaptainAmerica : Player
    {
        #region Fields

        public int MoralePassiveEnergyRegenAmount { get; set; }
        public float MoralePassiveTeamAssistedAdditionalDamage { get; set; }

        #endregion
    }
}
