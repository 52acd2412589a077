namespace Paris.Game.Actor
{
    /// <summary>
    /// A thrown shield known only from its data; it has no settings beyond the burst projectile's.
    /// </summary>
    public class ShieldProjectile : BurstProjectile
    {    }
}
