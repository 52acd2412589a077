/*
 * Holds the settings of a rushing enemy as plain auto-properties with no logic of their own. Each
 * Range, DifficultyFloat, DerivedAttackID and SoundID setting starts as a fresh empty instance and
 * RushLanesY as an empty list, so none of them is null by default; the bools start false, the
 * numbers and vectors at zero and RiderPath at null.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Paris.Engine.Audio;
using Paris.Engine.Data;
using Paris.Game.Attacks;
using Paris.Game.System.Attacks;

namespace Paris.Game.Actor
{
    /// <summary>
    /// A rushing enemy known only from its data: its rush lanes and attacks, its riders and its
    /// explosion.
    /// </summary>
    public class EnemyRusher : Enemy
    {
        #region Fields

        public bool AllowKnockdownHitReaction { get; set; }
        public float AttackDelay { get; set; }
        public bool AttackOnceAndDisappear { get; set; }
        public float AttackStartOffset { get; set; }
        public bool AttackWhileMoving { get; set; }
        /// <summary>
        /// BoundsY and the other Range settings each get their own instance per rusher, so changing
        /// one rusher's range does not change another's.
        /// </summary>
        public Range BoundsY { get; set; } = new Range();
        public bool CanGetUp { get; set; }
        public bool CanRusherAttack { get; set; }
        /// <summary>
        /// CloseRangeAttack, CounterAttack and RushAttack are typed by EnemyAttackStats, while
        /// CreatorDamageAttack and ExplodeAttack below are typed by MeleeAttackStats.
        /// </summary>
        public DerivedAttackID<EnemyAttackStats> CloseRangeAttack { get; set; } = new DerivedAttackID<EnemyAttackStats>();
        public DifficultyFloat CloseRangeAttackCooldown { get; set; } = new DifficultyFloat();
        public Range CloseRangeAttackDetectionDepth { get; set; } = new Range();
        public float CloseRangeAttackDetectionWidth { get; set; }
        public float CooldownSpeedFactorIncrease { get; set; }
        public Range CooldownSpeedFactorRange { get; set; } = new Range();
        public DerivedAttackID<EnemyAttackStats> CounterAttack { get; set; } = new DerivedAttackID<EnemyAttackStats>();
        public DifficultyFloat CounterAttackCooldown { get; set; } = new DifficultyFloat();
        public DerivedAttackID<MeleeAttackStats> CreatorDamageAttack { get; set; } = new DerivedAttackID<MeleeAttackStats>();
        public bool DamageCreatorOnKO { get; set; }
        public Vector3 DustFXOffset { get; set; }
        public DerivedAttackID<MeleeAttackStats> ExplodeAttack { get; set; } = new DerivedAttackID<MeleeAttackStats>();
        public SoundID ExplodeSound { get; set; } = new SoundID();
        public float ExtraAttackSpeedIncrease { get; set; }
        public float ExtraAttackSpeedMax { get; set; }
        public float ExtraAttackSpeedStart { get; set; }
        public bool HasSlidingKO { get; set; }
        public float HiddenWarningDelay { get; set; }
        public bool ImmuneToHitReaction { get; set; }
        public SoundID LoopSound { get; set; } = new SoundID();
        public int RiderDropMaxCount { get; set; }
        public bool RiderDropsWhileMoving { get; set; }
        /// <summary>
        /// Unlike the ID settings, this path has no initializer and is null until set.
        /// </summary>
        public string RiderPath { get; set; }
        public float RiderSpawnHorizontalSpeed { get; set; }
        public Vector3 RiderSpawnOffset { get; set; }
        public float RiderSpawnVerticalSpeed { get; set; }
        public bool RushAimAtPlayer { get; set; }
        public DerivedAttackID<EnemyAttackStats> RushAttack { get; set; } = new DerivedAttackID<EnemyAttackStats>();
        public bool RushIgnoreToken { get; set; }
        public bool ShowWarningAnimation { get; set; }
        public float SlidingDeceleration { get; set; }
        public float SlidingExplosionRadius { get; set; }
        /// <summary>
        /// The only collection setting; it starts empty, so it can be enumerated or added to
        /// without a null check.
        /// </summary>
        public List<float> RushLanesY { get; set; } = new List<float>();

        #endregion
    }
}
