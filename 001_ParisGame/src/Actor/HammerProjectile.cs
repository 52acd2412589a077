using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Audio;
using Paris.Engine.Context;
using Paris.Engine.Damage;
using Paris.Engine.FSM;
using Paris.Engine.Helper;
using Paris.Engine.Messaging;
using Paris.Game.Attacks;
using Paris.Game.Effects;
using System.ComponentModel;

namespace Paris.Game.Actor
{
    /// <summary>
    /// Hammer that flies out to MaxFlyDistance or a wall, spins in place, then flies back to Owner;
    /// it dies on reaching the owner and rewards the owner if any throw hit landed.
    /// </summary>
    public class HammerProjectile : ShotProjectile
    {
        protected const string CATEGORY_HAMMER = "Hammer Properties";

        /// <summary>
        /// Network-linked message; its int payload is 1 for an instant return (kill now) and 0 for
        /// a normal fly-back.
        /// </summary>
        private const int MESSAGE_RETURN = 64;
        /// <summary>
        /// Distance in 2D units at which a returning hammer counts as caught by its owner.
        /// </summary>
        private const float RETURN_REACH_DISTANCE = 30f;

        [GameObjectAttributes]
        [Category(CATEGORY_HAMMER)]
        [Description("The max range this goes before stopping and spinning on itself.")]
        public float MaxFlyDistance { get; set; } = 100f;

        [GameObjectAttributes]
        [Category(CATEGORY_HAMMER)]
        [Description("Optional timer while spinning to fly back to its owner. 0 = Disabled.")]
        public float MaxIdleTime { get; set; }
        public bool FlyingBack { get { return _flyBack; } }
        public bool ShouldFlyBackAfterReachingSpinState { get; set; }

        /// <summary>
        /// Indicates if the Hammer is currently flying back.
        /// </summary>
        private bool _flyBack;
        /// <summary>
        /// Tracks the spin time if MaxIdleTime is set.
        /// </summary>
        private float _flyBackTimer;
        /// <summary>
        /// Temporary variable that holds the initial speed before updating displacement.
        /// </summary>
        private Vector3 _throwSpeed;
        /// <summary>
        /// The amount of hits since being thrown.
        /// </summary>
        private int _currentHitCount;

        protected enum HammerState
        {
            /// <summary>
            /// Numbered 3, so it must not clash with the base FSMStates values it shares the same
            /// state machine with.
            /// </summary>
            SpinAttack = 3,
        }

        protected override void AddMessageLinks()
        {
            base.AddMessageLinks();
            LinkMessage(MESSAGE_RETURN);
        }

        public override void ProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
        {
            base.ProcessMessage(sender, messageType, param);

            if (messageType == MESSAGE_RETURN)
            {
                // Return() always sends an IntNetworkMessageExtraInfo, so this cast holds for
                // messages this class sends.
                var intNetworkMessageExtraInfo = (IntNetworkMessageExtraInfo)param;

                if (intNetworkMessageExtraInfo.Value == 1)
                {
                    // Only the authority changes state; other peers follow the replicated state
                    // change.
                    if (HasAuthority)
                        _fsm.ChangeState((byte)FSMStates.Dead);
                    return;
                }
                // Non-instant return only raises the flag; StateIdle or StateSpinAttack then
                // steers the hammer toward the owner each tick.
                _flyBack = true;
                AudioManagerBase.Singleton.PlaySound(ReturnSound);
            }
        }

        protected override void AddStates()
        {
            base.AddStates();
            _fsm.AddState(new State(StateSpinAttack));
        }

        public override void Reset()
        {
            base.Reset();
            _flyBack = false;
            ShouldFlyBackAfterReachingSpinState = false;
            _flyBackTimer = 0;
            _currentHitCount = 0;
        }

        public override void Throw(GameObject2d owner, ProjectileAttackStats attack, Vector3 throwDirection, Vector3 acceleration, Vector3 speed, Vector3 maxSpeed, GameObject2d[] objectsToIgnore = null, bool playSpawnSound = true)
        {
            //We'll use the max speed to determine the amount of speed we'll give to return
            _throwSpeed = maxSpeed;
            base.Throw(owner, attack, throwDirection, acceleration, speed, maxSpeed, objectsToIgnore, playSpawnSound);
        }

        private void UpdateDirection(GameObject2d target)
        {
            if (target == null)
                return;

            //We update the displacement each tick to make sure we follow the target's position.
            float throwSpeedAmount = _throwSpeed.Length();
            // Aims 52 units up on Z from the target's position rather than at its feet.
            Vector3 dirTo = (target.Position + new Vector3(0, 0, 52)) - Position;
            // Speed is re-aimed every tick, so the hammer homes on a moving owner. A zero-length
            // direction gives zero speed instead of NaN.
            BodyComponent.Displacement.Speed = dirTo.NormalizedOrZero() * throwSpeedAmount;

            // MaxSpeed is set to match Speed, so the old throw direction's cap does not clamp the
            // new heading.
            BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.Speed;
        }

        protected override void OnHitWall(bool hasHitGround)
        {
            // Ignores late wall hits after death or deactivation, so base handling does not run
            // twice.
            if (!Active || _fsm.IsInState((byte)FSMStates.Dead))
                return;

            //Flying back
            if (_flyBack)
            {
                //Only a horizontal wall collision counts while flying back.
                if (BodyComponent.PlayfieldCollision.X != 0)
                    base.OnHitWall(hasHitGround);
            }
            //Normal
            else
            {
                //We start spinning if we hit a wall
                if (HasAuthority && _fsm.CurrentState != (int)HammerState.SpinAttack)
                    _fsm.ChangeState((byte)HammerState.SpinAttack);
            }
        }

        protected override void OnHitTarget(AttackResult attackResult)
        {
            if (!Active)
                return;

            // Counts only hits that did damage. An Immune result counts only when DamageDone is
            // above zero, so blocked hits give no reward.
            if (!_fsm.IsInState((byte)FSMStates.Dead) &&
                (attackResult.Result == (byte)DamageResult.Damaged
                || attackResult.Result == (byte)DamageResult.DamagedButStillInAir
                || (attackResult.Result == (byte)DamageResult.Immune && attackResult.DamageDone > 0)))
            {
                _currentHitCount++;
            }
            base.OnHitTarget(attackResult);
        }

        public void Return(bool instant = false)
        {
            // Sent with both trailing flags true, so the return goes through the message path and
            // ProcessMessage handles it the same way on every peer.
            SendMessage(this, MESSAGE_RETURN, new IntNetworkMessageExtraInfo(instant == true ? 1 : 0), true, true);
        }

        public override void StateIdle(StateStep stateStep, float deltaTime)
        {
            base.StateIdle(stateStep, deltaTime);

            switch (stateStep)
            {
                case StateStep.Trigger:
                    PlayAnimation(ActiveAnimation.ID);
                    break;
                case StateStep.Run:
                    //This should never happen, but just in case the owner disappears, we kill this object.
                    if (Owner == null)
                    {
                        _fsm.ChangeState((byte)FSMStates.Dead);
                        break;
                    }

                    //We track this object to return if possible
                    if (_flyBack)
                    {
                        UpdateDirection(Owner);

                        //Check if we're close enough to the target; kill ourselves
                        if ((Position2D - Owner.Position2D).Length() <= RETURN_REACH_DISTANCE)
                            _fsm.ChangeState((byte)FSMStates.Dead);
                    }
                    //Otherwise we add a distance we're allowed to go in the direction we were thrown in.
                    else
                    {
                        // An off-screen hammer starts returning at once instead of flying on out
                        // of view.
                        if (!IsVisibleOnScreen)
                        {
                            Return();
                        }
                        else
                        {
                            // Measured from _spawnPosition in 3D. With MaxFlyDistance 100 the
                            // hammer starts spinning after 100 units of travel.
                            var dist = Vector3.Distance(_spawnPosition, Position);
                            if (dist >= MaxFlyDistance)
                                _fsm.ChangeState((byte)HammerState.SpinAttack);
                        }
                    }
                    break;
                case StateStep.Exit:
                    break;
            }
        }

        protected void StateSpinAttack(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Trigger:
                    //Reset this timer after reaching the spin state.
                    _flyBackTimer = 0f;
                    //We play a specific animation to show we're spinning.
                    PlayAnimation("Hammer", false);
                    //Stop all movement.
                    BodyComponent.Displacement.ResetSpeed();

                    break;
                case StateStep.Run:
                    //This should never happen, but just in case the owner disappears, we kill this object.
                    if (Owner == null)
                    {
                        _fsm.ChangeState((byte)FSMStates.Dead);
                        break;
                    }

                    if (IsVisibleOnScreen && (FlySoundLoopPlayWhenNotMoving || BodyComponent.Displacement.Speed.ToVector2() != Vector2.Zero))
                    {
                        AudioManagerBase.Singleton.PlaySound(FlySoundLoop);
                    }

                    // Lets callers ask for a return on reaching the spin state without waiting for
                    // MaxIdleTime.
                    if (ShouldFlyBackAfterReachingSpinState)
                    {
                        _flyBack = true;
                    }

                    //We track the target to find our way back.
                    if (_flyBack)
                    {
                        UpdateDirection(Owner);
                        // Returns to Idle for the flight home, because Idle's Run step handles
                        // homing and the catch check.
                        _fsm.ChangeState((byte)FSMStates.Idle);
                    }
                    //We stay in place for a while.
                    else
                    {
                        if (!IsVisibleOnScreen)
                        {
                            Return();
                        }
                        //Coming back after a while is optional.
                        else if (MaxIdleTime > 0)
                        {
                            _flyBackTimer += deltaTime;
                            // Strictly greater than, so with MaxIdleTime 0.5 the return fires on
                            // the first tick after half a second of spinning.
                            if (_flyBackTimer > MaxIdleTime)
                                Return();
                        }
                    }
                    break;
            }
        }

        public override void StateDead(StateStep stateStep, float deltaTime)
        {
            base.StateDead(stateStep, deltaTime);

            switch (stateStep)
            {
                case StateStep.Trigger:
                    //When we die, we reset these variables.
                    _flyBack = false;
                    ShouldFlyBackAfterReachingSpinState = false;

                    //If there was any hits during this throw.
                    if (_currentHitCount > 0)
                    {
                        // The reward goes only to a BetaRayBill owner. Other owners get nothing
                        // even after hits.
                        if (Owner is BetaRayBill rayBill)
                            rayBill.OnHammerReturnedWithHits();
                    }
                    break;
                case StateStep.Run:
                    break;
                case StateStep.Exit:
                    break;
            }
        }

    }
}
