namespace Paris.Game.Actor
{
    /// <summary>
    /// A mine known only from its data; it has no settings beyond the shot's.
    /// </summary>
    public class MineProjectile : ShotProjectile
    {    }
}
