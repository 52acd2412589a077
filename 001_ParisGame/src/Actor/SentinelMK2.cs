namespace Paris.Game.Actor
{
    /// <summary>
    /// A sentinel enemy known only from its data: the height ratio of the target its projectiles
    /// aim at.
    /// </summary>
    public class SentinelMK2 : Enemy
    {
        #region Fields

        public float ProjectileTargetHeightRatio { get; set; }

        #endregion
    }
}
