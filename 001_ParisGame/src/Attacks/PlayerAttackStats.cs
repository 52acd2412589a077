namespace Paris.Game.Attacks
{
    /// <summary>
    /// A hero's attack: what it costs (energy, ammo), whether it can be cancelled, and its vacuum.
    /// </summary>
    public class PlayerAttackStats : MeleeAttackStats
    {
        public int EnergyCost { get; set; }
        public int AmmoCost { get; set; }
        public bool IsCancelable { get; set; }
        public bool IsJumpCancellable { get; set; }
        public float VacuumForce { get; set; }
        public float VacuumRadius { get; set; }
    }
}
