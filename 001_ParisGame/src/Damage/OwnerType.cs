/*
 * Who owns damage: no one, a player, an enemy, or either one's projectile.
 */
namespace Paris.Game.Damage
{
    public enum OwnerType
    {
        None = 0,
        Player = 1,
        Enemy = 2,
        PlayerProjectile = 3,
        EnemyProjectile = 4
    }
}
