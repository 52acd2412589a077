/*
 * Holds the data of an attack that the character delivers with its own body. The data covers six
 * animation groups, reach overrides, attacker vertical movement, horizontal and vertical
 * displacement impulses, homing, and the projectiles the attack fires. It adds only IsInvincible,
 * which reads AttackerEffect from AttackStats.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Paris.Engine.Data;

namespace Paris.Game.Attacks
{
    /// <summary>
    /// An attack delivered by the character's own hit boxes: its animations, homing,
    /// displacement and the projectiles it shoots.
    /// </summary>
    public class MeleeAttackStats : AttackStats
    {
        /// <summary>
        /// The six groups pair normal, moving and aerial variants, each with a second version. Each
        /// group is a separate instance, so editing one does not change another.
        /// </summary>
        public AttackAnimationGroup AnimNormal { get; set; } = new AttackAnimationGroup();
        public AttackAnimationGroup AnimNormal2 { get; set; } = new AttackAnimationGroup();
        public AttackAnimationGroup AnimMoving { get; set; } = new AttackAnimationGroup();
        public AttackAnimationGroup AnimMoving2 { get; set; } = new AttackAnimationGroup();
        public AttackAnimationGroup AnimAerial { get; set; } = new AttackAnimationGroup();
        public AttackAnimationGroup AnimAerial2 { get; set; } = new AttackAnimationGroup();

        public bool AttackReachAddsProjectile { get; set; }
        public bool AttackReachOverrideEnabled { get; set; }
        /// <summary>
        /// AttackReachOverrideValue is a rectangle, taken together with the enabled flag above it.
        /// </summary>
        public Rectangle AttackReachOverrideValue { get; set; }

        /// <summary>
        /// Defaults to 1, the same default that ProjectileAttackStats uses for its GravityFactor.
        /// </summary>
        public float AttackerVerticalGravityFactor { get; set; } = 1;
        public bool AttackerVerticalMovementEnabledAntic { get; set; }
        public bool AttackerVerticalMovementEnabledDelivery { get; set; }
        public float AttackerVerticalSpeedZ { get; set; }

        public bool BypassGroundCheckForDisplacement { get; set; }
        public bool DisplacementStopOnImpact { get; set; }
        public bool DisplacementWhenStationary { get; set; }
        /// <summary>
        /// Both impulses start at (0, 0), so an attack moves its attacker only if these values are
        /// set.
        /// </summary>
        public Impulse HorizontalDisplacement { get; set; } = new Impulse(0, 0);
        public Impulse VerticalDisplacement { get; set; } = new Impulse(0, 0);
        public bool HardStopOnStart { get; set; }
        public bool KeepCurrentSpeedDuringAntic { get; set; }
        public bool KeepCurrentSpeedIfFromCombo { get; set; }

        public float HomingLength { get; set; }
        public float HomingRadius { get; set; }

        /// <summary>
        /// Each step names a projectile attack with its own offset and direction. The list starts
        /// empty.
        /// </summary>
        public List<ProjectileAttackStep> ProjectileAttackSteps { get; set; } = new List<ProjectileAttackStep>();

        /// <summary>True when the attacker can't be hurt while delivering this attack.</summary>
        public bool IsInvincible => AttackerEffect == AttackerEffectType.IsInvincible;
    }
}
