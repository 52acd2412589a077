using Paris.Game.Attacks;
using Paris.Game.System.Attacks;

namespace Paris.Game.Actor
{
    /// <summary>
    /// A kunai known only from its data: the attack it deals when it dies.
    /// </summary>
    public class KunaiProjectile : ShotProjectile
    {
        #region Fields

        public DerivedAttackID<ProjectileAttackStats> DeathAttack { get; set; } = new DerivedAttackID<ProjectileAttackStats>();

        #endregion
    }
}
