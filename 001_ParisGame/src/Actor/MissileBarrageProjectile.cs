namespace Paris.Game.Actor
{
    /// <summary>
    /// A missile of a barrage known only from its data: its target area width and its targeting and
    /// falling times.
    /// </summary>
    public class MissileBarrageProjectile : ShotProjectile
    {
        #region Fields

        public float TargetAreaWidth { get; set; }
        public float TimeBeforeFalling { get; set; }
        public float TimeBeforeTargeting { get; set; }

        #endregion
    }
}
