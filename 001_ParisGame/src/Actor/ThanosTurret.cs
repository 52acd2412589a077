/*
 * Extends the turret with a diagonal mode used alongside a Thanos object. When IsDiagonal is set,
 * the idle, spawn and death animation getters return diagonal variants. Shooting then fires
 * DiagonalAttack, aimed from the turret toward Thanos. A hit while idle fires immediately in
 * straight mode. In diagonal mode it sends a pushback message that ProcessMessage turns into
 * Shoot. Cooldown makes the turret unhurtable and ends either on a timer or when its animation
 * finishes.
 */
using System.ComponentModel;
using System.Linq;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Combat;
using Paris.Engine.Damage;
using Paris.Engine.FSM;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Messaging;
using Paris.Game.Actor;
using Paris.Game.Attacks;
using Paris.Game.Damage;
using Paris.Game.System.Attacks;

namespace Paris.Game.Actor
{
    public class ThanosTurret : Turret
    {
        #region Fields

        [GameObjectAttributes]
        [Category(CATEGORY_TURRET)]
        public AnimationID DiagonalIdleAnim { get; set; } = new AnimationID();

        [GameObjectAttributes]
        [Category(CATEGORY_TURRET)]
        public AnimationID DiagonalSpawnAnim { get; set; } = new AnimationID();

        [GameObjectAttributes]
        [Category(CATEGORY_TURRET)]
        public AnimationID DiagonalDeathAnim { get; set; } = new AnimationID();

        [GameObjectAttributes]
        [Category(CATEGORY_TURRET)]
        public DerivedAttackID<MeleeAttackStats> DiagonalAttack { get; set; } = new DerivedAttackID<MeleeAttackStats>();

        private Thanos _thanos;

        /// <summary>
        /// Chooses between the diagonal and straight variants in the animation getters and in
        /// StateActive. Reset clears it.
        /// </summary>
        public bool IsDiagonal { get; set; }

        /// <summary>
        /// The getter depends on IsDiagonal, but the setter always writes the straight animation.
        /// Assigning a value while diagonal does not change what the getter returns.
        /// </summary>
        public override AnimationID IdleAnim
        {
            get
            {
                return IsDiagonal ? DiagonalIdleAnim : base.IdleAnim;
            }
            set
            {
                base.IdleAnim = value;
            }
        }

        [GameObjectAttributes]
        [Category("Animation")]
        [Description("The animation to play when this breakable spawns.")]
        public override AnimationID SpawnAnim
        {
            get
            {
                return IsDiagonal ? DiagonalSpawnAnim : base.SpawnAnim;
            }
            set
            {
                base.SpawnAnim = value;
            }
        }

        [GameObjectAttributes]
        [Category("Animation")]
        [Description("The animation to play when this breakable dies.")]
        public override AnimationID DeathAnimation
        {
            get
            {
                return IsDiagonal ? DiagonalDeathAnim : base.DeathAnimation;
            }
            set
            {
                base.DeathAnimation = value;
            }
        }

        public Thanos Thanos
        {
            get
            {
                return _thanos;
            }
            set
            {
                _thanos = value;
            }
        }

        #endregion


        public override void Init()
        {
            base.Init();

            DiagonalIdleAnim.Source = Animator;
            DiagonalSpawnAnim.Source = Animator;
            DiagonalDeathAnim.Source = Animator;
        }

        public override void Reset()
        {
            // Cleared before base.Reset, so whatever the base reset does runs with the straight
            // animations and attack.
            IsDiagonal = false;
            base.Reset();
        }

        public void SetupDiagonal()
        {
            IsDiagonal = true;

            // If the turret is already in Spawn, the spawn animation is switched at once. A spawn
            // that began before this call would otherwise finish with the straight animation.
            if (_fsm.CurrentState == (byte)ActorState.Spawn)
            {
                PlayAnimation(DiagonalSpawnAnim.ID, false);
            }

            SetupAttackDirection();
        }

        /// <summary>
        /// Aims only when the turret is diagonal and has a Thanos. Otherwise the attack's direction
        /// is left as it was. The aim is fixed at the time of the call and does not follow Thanos
        /// afterwards.
        /// </summary>
        public void SetupAttackDirection()
        {
            if (IsDiagonal && this.Thanos != null)
            {
                // Unit vector from this turret to Thanos. For example, with Thanos at (0,0,0) and
                // the turret at (3,0,4), the vector is (-0.6, 0, -0.8).
                var direction = (this.Thanos.Position - Position);
                direction.Normalize();

                // X is multiplied by the facing sign. In the example above, a left-facing turret
                // gets X = +0.6.
                var v = new Vector3((IsFacingRight ? 1 : -1) * direction.X, direction.Y, direction.Z);
                // Writes into the first projectile step of the stats object GetAttack returns.
                // First throws if the attack has no projectile steps.
                DiagonalAttack.GetAttack().ProjectileAttackSteps.First().Direction = v;
            }
        }

        public override AttackResult ApplyAttack(GameObject2d attacker, int attackBoxIndex, DamageInfo dmg, int vulnerabilityBoxIndex)
        {
            // We do not react to our own projectiles from other turrets.
            var projectile = attacker as Projectile;
            // Projectiles owned by any ThanosTurret, including this one, are ignored before
            // Turret's own filtering runs.
            if (projectile != null && projectile.Owner is ThanosTurret)
            {
                return AttackResult.Unaffected;
            }

            return base.ApplyAttack(attacker, attackBoxIndex, dmg, vulnerabilityBoxIndex);
        }

        protected override void ProcessAttackResult(AttackResult attackResult, AttackResultProcessType processType)
        {
            switch (attackResult.Result)
            {
                case AttackResult.RESULT_COLLIDE:
                case AttackResult.RESULT_BLOCK:
                    // Unlike the base Turret, a hit fires only from Idle, so hits during Active or
                    // Cooldown do nothing here.
                    if (_fsm.IsInState((byte)ActorState.Idle))
                    {
                        if (IsDiagonal)
                        {
                            // Diagonal turrets fire through the messaging system. ProcessMessage
                            // handles MsgAttackReactionPushback by calling Shoot.
                            SendMessage(this, MessageTypes.MsgAttackReactionPushback, null, true, true);
                        }
                        else
                        {
                            Shoot();
                        }
                    }
                    break;
            }

            PlayProcessedAttackSounds(attackResult, processType);
        }

        #region Messaging

        public override void ProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
        {
            base.ProcessMessage(sender, messageType, param);

            switch (messageType)
            {
                case MessageTypes.MsgSetupDiagonal:
                    {
                        SetupDiagonal();
                        break;
                    }
                case MessageTypes.MsgAttackReactionPushback:
                    {
                        Shoot();
                        break;
                    }
            }
        }

        #endregion


        public void Shoot()
        {
            _fsm.ChangeState((byte)(TurretState.Active));
        }

        public override void StateActive(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.INIT:
                    // If one of this turret's attacks is already current, it and its animation are
                    // stopped so the new attack starts from the beginning.
                    if (CurrentAttack == ActiveAttack.GetAttack() || CurrentAttack == DiagonalAttack.GetAttack())
                    {
                        StopAttack(true);
                        StopAnimation();
                    }

                    if (IsDiagonal)
                    {
                        CurrentAttack = DiagonalAttack.GetAttack();
                    }
                    else
                    {
                        CurrentAttack = ActiveAttack.GetAttack();
                    }

                    StartAttack(CurrentAttack, false, HomingDataType.Normal);
                    break;

                case StateStep.RUNNING:
                    if (Animator.Finished)
                    {
                        // Only the instance with damage authority stops the attack, but every
                        // instance moves on to Cooldown.
                        if (HasDamageAuthority)
                        {
                            StopAttack();
                        }

                        _fsm.ChangeState((byte)(ActorState.Cooldown));
                    }
                    break;
            }
        }

        protected override void StateCooldown(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.INIT:
                    // The turret cannot be hurt for the whole cooldown. CLEAN_UP restores this on
                    // every exit.
                    CanBeHurt = false;
                    _localTimer = 0.0f;
                    break;

                case StateStep.RUNNING:
                    _localTimer += deltaTime;
                    // A duration of zero or less waits for the animation to finish. A positive
                    // duration uses the timer instead, for example 1.5 returns to Idle after 1.5
                    // seconds whatever the animation is doing.
                    if ((CooldownAnimationDuration <= 0.0f && Animator.Finished) ||
                        (CooldownAnimationDuration > 0.0f && _localTimer >= CooldownAnimationDuration))
                    {
                        _fsm.ChangeState((byte)(ActorState.Idle));
                    }
                    break;

                case StateStep.CLEAN_UP:
                    CanBeHurt = true;
                    break;
            }
        }
    }
}
