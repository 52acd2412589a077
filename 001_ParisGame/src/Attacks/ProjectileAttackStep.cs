using Microsoft.Xna.Framework;
using Paris.Game.System.Attacks;

namespace Paris.Game.Attacks
{
    /// <summary>
    /// One projectile shot by a melee attack: which projectile attack, from where, in which
    /// direction.
    /// </summary>
    public class ProjectileAttackStep
    {
        public DerivedAttackID<ProjectileAttackStats> ProjectileAttackID { get; set; } = new DerivedAttackID<ProjectileAttackStats>();

        public ProjectileAttackStats ProjectileAttack => ProjectileAttackID.GetAttack();

        public Vector3 Offset { get; set; }

        public Vector3 Direction { get; set; }

        public int RangeAdjustment { get; set; }
    }
}
