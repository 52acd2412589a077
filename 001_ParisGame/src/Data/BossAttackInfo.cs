namespace Paris.Game.Data
{
    /// <summary>
    /// A boss's attack, as its data holds it: the delay before the next attack and whether a
    /// reposition hop comes first.
    /// </summary>
    public class BossAttackInfo : CharacterAttackInfo
    {
        #region Fields

        public float DelayNextAttack { get; set; }
        public bool RequireRepositionHop { get; set; }

        #endregion
    }
}
