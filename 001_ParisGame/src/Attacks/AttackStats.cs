using System;
using Microsoft.Xna.Framework;
using Paris.Engine.Damage;
using Paris.Game.Actor;
using Paris.Game.Damage;
using Paris.Game.System.Attacks;

namespace Paris.Game.Attacks
{
    /// <summary>
    /// The stats of one attack of the AttackList: its damage, reaction, knockdown, multi-hit and
    /// camera shake. GenerateDamageInfo turns them into the DamageInfoEx of one hit.
    /// </summary>
    public class AttackStats
    {
        public Guid ID { get; set; } = Guid.NewGuid();

        public string Name { get; set; }

        public float Damage { get; set; }

        /// <summary>Damage dealt when the victim is a player.</summary>
        public float DamagePlayer { get; set; }

        public DamageFlag DamageProperties { get; set; }

        public DamageTypeID DamageType { get; set; } = new DamageTypeID();

        public KnockdownTypeID KnockdownType { get; set; } = new KnockdownTypeID();

        public DamageReaction Reaction { get; set; }

        public HitDirectionReaction HitDirectionType { get; set; }

        public Paris.Engine.Types.Range Depth { get; set; } = new Paris.Engine.Types.Range(0, 0);

        public int EnergyDrain { get; set; }

        public bool IsUsedForGrabDetection { get; set; }

        public int MultiHitCount { get; set; }

        public float MultiHitDelay { get; set; }

        public bool MultiHitInfinite { get; set; }

        public bool MultiHitBossOnly { get; set; }

        public AttackerEffectType AttackerEffect { get; set; }

        public float AttackerHorizontalSpeedFactorOnHit { get; set; }

        public float AttackerVerticalImpulseOnHit { get; set; }

        public float CameraShakeDuration { get; set; }

        public Vector2 CameraShakeIntensity { get; set; }

        public float CosmicHoldDuration { get; set; }

        /// <summary>The damage of one hit of this attack given by instigator.</summary>
        public DamageInfoEx GenerateDamageInfo(Paris.Engine.GameObject2d instigator)
        {
            DamageInfoEx damageInfo = new DamageInfoEx(instigator);
            damageInfo.Setup(this);
            return damageInfo;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
