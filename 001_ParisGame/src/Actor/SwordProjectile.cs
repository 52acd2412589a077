namespace Paris.Game.Actor
{
    /// <summary>
    /// The sword a sword-throwing hero or boss throws: a shot whose hits its thrower follows up.
    /// </summary>
    public class SwordProjectile : ShotProjectile
    {
    }
}
