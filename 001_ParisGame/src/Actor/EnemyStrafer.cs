namespace Paris.Game.Actor
{
    /// <summary>
    /// A strafing enemy known only from its data; it has no settings beyond the enemy's.
    /// </summary>
    public class EnemyStrafer : Enemy
    {    }
}
