/*
 * Defines a breakable turret that fires ActiveAttack when it is hit. ProcessAttackResult turns any
 * collide or block result into the Active state. StateActive starts the attack and moves to
 * Cooldown once its animation finishes. Projectiles with no owner, its own projectiles, and enemy
 * projectiles (when IgnoreEnemyProjectile is set) are filtered out before the base handles the
 * hit.
 */
using System.ComponentModel;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Combat;
using Paris.Engine.Damage;
using Paris.Engine.FSM;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Messaging;
using Paris.Game.Damage;
using Paris.Game.System.Attacks;
using Paris.Game.Attacks;

namespace Paris.Game.Actor
{
    public class Turret : Breakable
    {
        #region Enums

        /// <summary>
        /// Idle and Cooldown reuse the BreakableState values, so the base states and these names
        /// refer to the same FSM entries. Active is 10 and Attack is an alias for it. Count follows
        /// at 11, and Custom = 11 gives subclasses a first free state value.
        /// </summary>
        protected enum TurretState
        {
            Active = 10,
            Idle = BreakableState.Idle,
            Cooldown = BreakableState.Cooldown,
            Attack = Active,
            Count,
            Custom = Count
        }

        #endregion


        #region Constants

        protected const string CATEGORY_TURRET = "Turret";

        #endregion


        #region Fields

        [GameObjectAttributes]
        [Category(CATEGORY_TURRET)]
        public DerivedAttackID<MeleeAttackStats> ActiveAttack { get; set; } = new DerivedAttackID<MeleeAttackStats>();
        #endregion


        #region Class Methods

        public override void Init()
        {
            base.Init();
        }

        public override void Reset()
        {
            base.Reset();
        }

        /// <summary>
        /// The state machine is uninitialized after the base teardown.
        /// </summary>
        public override void Uninit()
        {
            base.Uninit();
            _fsm.Uninit();
        }

        protected override void AddStates()
        {
            base.AddStates();

            _fsm.AddState(new State(StateActive));
        }

        #endregion


        #region Hurt/Collision

        /// <summary>
        /// Returns true without reading dmg.
        /// </summary>
        public override bool Hurt(DamageInfo dmg)
        {
            return true;
        }

        #endregion


        #region Attacks

        public override AttackResult ApplyAttack(GameObject2d attacker, int attackBoxIndex, DamageInfo dmg, int vulnerabilityBoxIndex)
        {
            var projectile = attacker as Projectile;
            if (projectile != null)
            {
                // We do not react to our own projectiles or from other turrets
                if (projectile.Owner == null || projectile.Owner == this || 
                    (projectile.Owner is Enemy && IgnoreEnemyProjectile))
                {
                    return AttackResult.Unaffected;
                }
            }

            return base.ApplyAttack(attacker, attackBoxIndex, dmg, vulnerabilityBoxIndex);
        }

        protected override void ProcessAttackResult(AttackResult attackResult, AttackResultProcessType processType)
        {
            switch (attackResult.Result)
            {
                case AttackResult.RESULT_COLLIDE:
                case AttackResult.RESULT_BLOCK:
                    // Fires on any collide or block result, whatever state the turret is in, and
                    // restarts Active if it is already active.
                    _fsm.ChangeState((byte)(TurretState.Active));
                    break;
            }

            PlayProcessedAttackSounds(attackResult, processType);
        }

        #endregion


        public virtual void StateActive(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.INIT:
                    // When ActiveAttack is already running, it is stopped along with its
                    // animation, so the attack restarts from the beginning.
                    if (CurrentAttack == ActiveAttack.GetAttack())
                    {
                        StopAttack(true);
                        StopAnimation();
                    }

                    CurrentAttack = ActiveAttack.GetAttack();
                    StartAttack(CurrentAttack, false, HomingDataType.Normal);
                    break;

                case StateStep.RUNNING:
                    // Unlike ThanosTurret, this version does not call StopAttack before entering
                    // Cooldown.
                    if (Animator.Finished)
                    {
                        _fsm.ChangeState((byte)(ActorState.Cooldown));
                    }
                    break;
            }
        }
    }
}
