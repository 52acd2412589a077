namespace Paris.Game.Actor
{
    /// <summary>
    /// A laser strike known only from its data: its warning marker.
    /// </summary>
    public class LaserStrikeProjectile : Projectile
    {
        #region Fields

        public string WarningMarker { get; set; }

        #endregion
    }
}
