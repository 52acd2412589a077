/*
 * Storm's player behaviour centres on a timed "charged up" passive held in _chargedUpCounter.
 * Electric attacks are turned into blockable, parryable normal damage, and charge Storm up when
 * the passive is unlocked. Perfect dodges can also charge, with projectile dodges allowed only
 * when that option is on. While charged, the next projectile shot or projectile-free melee attack
 * is replaced by an attack named with a "ChargedUp" suffix if one exists, and the charge is spent.
 * Tick spends it when the timer runs out. The special attack fires projectiles at random points in
 * a rectangle around the character at a fixed rate.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Xna.Framework;
using Paris.Engine.Attributes;
using Paris.Engine.FSM;
using Paris.Engine.Graphics;
using Paris.Engine.Save;
using Paris.Engine.Scene;
using Paris.Game.Attacks;
using Paris.Game.Damage;
using Paris.Game.Stats;

namespace Paris.Game.Actor
{
    public class Storm : Player
    {
        #region CONSTRUCTOR

        #endregion CONSTRUCTOR

        #region GAME OBJECT ATTRIBUTES

        [GameObjectAttributes]
        [Category(STORM_SPECIAL)]
        [Description("Projectile shot during the Special Attack")]
        public global::Paris.Game.System.Attacks.DerivedAttackID<ProjectileAttackStats> SpecialProjectile { get; set; } = 
                new global::Paris.Game.System.Attacks.DerivedAttackID<ProjectileAttackStats>();

        [GameObjectAttributes]
        [Category(STORM_SPECIAL)]
        [Description("Time interval in seconds between two shot projectiles on Special Attack")]
        public float SpecialProjectileShootTimeInterval { get; set; } = 0.05f;

        [GameObjectAttributes]
        [Category(STORM_SPECIAL)]
        [Description("Area of effect for the Special Attack")]
        public Rectangle SpecialAreaEffect { get; set; }

        [GameObjectAttributes]
        [Category(STORM_CHARGED_UP)]
        [Description("Time until Charged up effect runs out")]
        public float ChargedUpDuration { get; set; } = 10f;

        [GameObjectAttributes]
        [Category(STORM_CHARGED_UP)]
        [Description("When checked, dodged projectiles count as a potential source of charging up.")]
        public bool ConvertDodgedProjectilesToChargedUp { get; set; } = true;

        #endregion GAME OBJECT ATTRIBUTES

        /// <summary>
        /// Trail colors given to BurstProjectile shots, both fired locally and spawned from the
        /// network.
        /// </summary>
        private List<Color> powerProjTrailColors = new List<Color> { new Color(99, 212, 229), new Color(48, 155, 255), new Color(60, 98, 223) };

        private const string STORM_SPECIAL = "Storm - Special";
        private const string STORM_CHARGED_UP = "Storm - Charged Up";

        /// <summary>
        /// Reset at the start of the special attack. Together they decide when the next shot is
        /// due.
        /// </summary>
        private int _specialShootCount;
        private float _specialTimeDuration;
        /// <summary>
        /// Seconds of charge left. Storm is charged only while this is above zero.
        /// </summary>
        private float _chargedUpCounter;

        private bool _didAbsorbedAttackHitEnemy;

        private bool IsChargedUp { get { return _chargedUpCounter > 0f; } }

        /// <summary>
        /// Passive readiness is exactly the charge state.
        /// </summary>
        protected override bool IsPassiveAbilityReady { get { return IsChargedUp; } }

        protected override Character.ShieldSetupType ShieldSetup
        {
            get { return ShieldSetupType.PerfectDodger; }
        }
        
        public bool DidAbsorbedAttackHitEnemy
        {
            get { return _didAbsorbedAttackHitEnemy; }
        }

        public override void Tick(float deltaTime)
        {
            // The state is read before counting down, so running out is detected. Example: 0.01
            // left with delta 0.016 goes negative, is clamped to 0, and triggers
            // ConsumePassiveAbility(true).
            var isChargedUp = IsChargedUp;
            if (IsChargedUp)
            {
                _chargedUpCounter -= deltaTime;
            }
            if (_chargedUpCounter < 0f)
            {
                _chargedUpCounter = 0f;
            }
            if (isChargedUp && !IsChargedUp)
            {
                ConsumePassiveAbility(true);
            }

            base.Tick(deltaTime);
        }
        
        protected override void ReadyPassiveAbility()
        {
            base.ReadyPassiveAbility();

            // Called again while already charged, it restarts the full duration.
            _chargedUpCounter = ChargedUpDuration;
        }

        protected override void ConsumePassiveAbility(bool timedOut)
        {
            base.ConsumePassiveAbility(timedOut);

            // Clears the absorbed-hit flag together with the charge.
            _didAbsorbedAttackHitEnemy = false;
            _chargedUpCounter = 0f;
        }

        protected override Projectile ShootProjectileAttack(ProjectileSpawnInfo projectileSpawnInfo)
        {
            if (IsChargedUp)
            {
                // Swap up attack for charged up version, if it's there
                var chargedUpAttackName = projectileSpawnInfo.ProjectileAttack.Name + "ChargedUp";
                // An attack X is looked up as "XChargedUp". If none exists the original is kept,
                // but the charge is still spent below.
                if (AttackList.Singleton.GetAttack(chargedUpAttackName) != null)
                {
                    projectileSpawnInfo.ProjectileAttack = new AttackID(chargedUpAttackName).GetAttack<ProjectileAttackStats>();
                }
                // It's consumed now
                ConsumePassiveAbility(false);
            }
            
            var p = base.ShootProjectileAttack(projectileSpawnInfo);

            // Trail colors apply only when the spawned projectile is a BurstProjectile.
            var bProj = p as BurstProjectile;
            if (bProj != null)
            {
                bProj.TrailColors = powerProjTrailColors;
            }

            return p;
        }

        protected override void OnProjectileSpawnedFromNetwork(Projectile projectile)
        {
            base.OnProjectileSpawnedFromNetwork(projectile);
            BurstProjectile bProj = projectile as BurstProjectile;
            if (bProj != null)
            {
                bProj.TrailColors = powerProjTrailColors;
            }
        }

        public override global::Paris.Engine.Damage.AttackResult ApplyAttack(
            global::Paris.Engine.GameObject2d attacker,
            int attackBoxIndex,
            global::Paris.Engine.Damage.DamageInfo dmg,
            int vulnerabilityBoxIndex)
        {
            // Storm absorbs Electric attacks
            var infoEx = dmg.Clone() as DamageInfoEx;
            // The changes go into the object returned by dmg.Clone(), and DamageType is cloned
            // before its elemental flag is changed. Base ApplyAttack then gets electric hits as
            // blockable, parryable, non-shield-breaking normal damage.
            if (infoEx.DamageType.Elemental == global::Paris.Game.System.Attacks.DamageType.ElementalFlag.Electric)
            {
                infoEx.CanBeBlocked = true;
                // NOTE: This makes it a perfect dodger!!!
                infoEx.CanBeParried = true;
                infoEx.IsShieldBreaker = false;
                infoEx.DamageType = infoEx.DamageType.Clone();
                infoEx.DamageType.Elemental = global::Paris.Game.System.Attacks.DamageType.ElementalFlag.Normal;

                // Charge up when absorbing
                if (IsPassiveUnlocked)
                {
                    // Each absorbed electric hit restarts the charge timer.
                    ReadyPassiveAbility();
                }
            }

            return base.ApplyAttack(attacker, attackBoxIndex, infoEx, vulnerabilityBoxIndex);
        }

        public override void OnAttackDodge(DamageInfoEx attackInfo, global::Paris.Engine.Damage.AttackResult attackResult)
        {
            // No new charge while already charged, on an ordinary dodge, or with the passive
            // locked.
            if (IsChargedUp)
            {
                return;
            }

            if (!IsPerfectDodge)
            {
                return;
            }

            if (!IsPassiveUnlocked)
            {
                return;
            }

            // Projectile dodges count only when ConvertDodgedProjectilesToChargedUp is set. Any
            // other instigator always counts.
            if (ConvertDodgedProjectilesToChargedUp || !(attackResult.Instigator is Projectile))
            {
                ReadyPassiveAbility();
            }
        }

        public override void StartAttack(MeleeAttackStats attack, bool inMovement, HomingDataType dataType = HomingDataType.Normal,
            bool checkHoming = true,
            global::Paris.Engine.Combat.AttackPhase skipToAttackPhase = global::Paris.Engine.Combat.AttackPhase.Attack)
        {
            // If we're charged up and the preceding attack didn't shoot projectiles
            if (IsChargedUp && attack.ProjectileAttackSteps.Count == 0)
            {
                // Swap out attack for charged up version, if it's there
                var chargedUpAttackName = attack.Name + "ChargedUp";
                if (AttackList.Singleton.GetAttack(chargedUpAttackName) != null)
                {
                    attack = new AttackID(chargedUpAttackName).GetAttack<MeleeAttackStats>();
                }

                ConsumePassiveAbility(false);
            }

            base.StartAttack(attack, inMovement, dataType, checkHoming, skipToAttackPhase);
        }

        public override void RenderEditor()
        {
            // Editor-only outline of the special area, offset from the character position.
            Renderer.Singleton.DrawRectangle(new Rectangle((int)this.Position.X + SpecialAreaEffect.X, (int)this.Position.Y + SpecialAreaEffect.Y,
                SpecialAreaEffect.Width, SpecialAreaEffect.Height), Color.White);

            base.RenderEditor();
        }

        /// <summary>
        /// Sets the flag exposed by DidAbsorbedAttackHitEnemy. ConsumePassiveAbility clears it.
        /// </summary>
        public void OnAttackAbsorbedHitEnemy()
        {
            _didAbsorbedAttackHitEnemy = true;
        }

        protected override void StateSpecialAttack(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Start:
                {
                    _specialTimeDuration = 0;
                    _specialShootCount = 0;
                }
                break;

                case StateStep.Update:
                {
                    // Time only builds up, and shots only fire, outside the Attack phase.
                    if (CurrentAttackPhase != global::Paris.Engine.Combat.AttackPhase.Attack)
                    {
                        _specialTimeDuration += deltaTime;
                        // At most one shot per Update. Example: with 0.12 seconds elapsed and
                        // interval 0.05, the quotient 2 is above a count of 0, so one shot fires
                        // now and another on the next Update.
                        if ((int)(_specialTimeDuration / this.SpecialProjectileShootTimeInterval) > _specialShootCount)
                        {
                            ++_specialShootCount;

                            // Only the authoritative side spawns shots. The count still advances
                            // everywhere.
                            if (HasAuthority)
                            {
                                var rand = new global::System.Random();
                                // Random.Next(n) returns 0 up to n-1, so points fall inside the
                                // rectangle from its offset corner. Z is 0 and the start velocity
                                // is zero.
                                var spawnPos = new Microsoft.Xna.Framework.Vector3(Position.X + SpecialAreaEffect.X + rand.Next(SpecialAreaEffect.Width),
                                                                     Position.Y + SpecialAreaEffect.Y + rand.Next(SpecialAreaEffect.Height), 0f);
                                Projectile.Spawn(this, SpecialProjectile.GetAttack(), spawnPos, Microsoft.Xna.Framework.Vector3.Zero);
                            }
                        }
                    }
                }
                break;
            }

            base.StateSpecialAttack(stateStep, deltaTime);
        }
    }
}
