using System.ComponentModel;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Audio;
using Paris.Engine.Damage;
using Paris.Engine.FSM;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Helper;
using Paris.Engine.Messaging;
using Paris.Engine.Scene;
using Paris.Game.Data;
using Paris.Game.Damage;
using Microsoft.Xna.Framework;

namespace Paris.Game.Actor
{
    /// <summary>
    /// Implements the shield projectile thrown by the taskmaster.
    /// </summary>
    public class TaskmasterShield : ShotProjectile
    {
        /// <summary>
        /// Gets the value indicating whether the shield is on the floor.
        /// </summary>
        public bool IsDropped => _fsm.IsInState((byte)TaskmasterShieldState.Dropped);

        /// <summary>
        /// Gets or sets the recall angle offset. Set before calling <see cref="Recall"/>.
        /// </summary>
        public float RecallAngleOffset { get; set; }

        /// <inheritdoc/>
        protected override bool IsInDeflectableState => _fsm.IsInState((byte)TaskmasterShieldState.SpinInPlace)
            || _fsm.IsInState((byte)TaskmasterShieldState.Recall)
            || base.IsInDeflectableState;

        /// <inheritdoc/>
        public override void Init()
        {
            base.Init();

            // Source must be set after base.Init()
            ShieldDeflectAnim.Source = Animator;
        }

        /// <inheritdoc/>
        public override void Uninit()
        {
            base.Uninit();
        }

        /// <inheritdoc/>
        protected override void AddStates()
        {
            base.AddStates();

            _fsm.AddState(new State(StateSpinInPlace));
            _fsm.AddState(new State(StateRecall));
            _fsm.AddState(new State(StateKnockdown));
            _fsm.AddState(new State(StateDropped));
        }

        /// <inheritdoc/>
        protected override void AddMessageLinks()
        {
            base.AddMessageLinks();

            // Without this link, message 95 would not reach ProcessMessage and networked recalls
            // would be lost.
            LinkMessage((int)DamageInfoEx.MessageTypes.ProjectileSetRecallOffset);
        }

        /// <inheritdoc/>
        public override void Reset()
        {
            base.Reset();
        }

        /// <inheritdoc/>
        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);
        }

        /// <inheritdoc/>
        protected override void Deflect()
        {
            // Drops this object from the current collision pass so the same contact is not
            // processed again.
            Scene2d.Active.CollisionManager.InvalidateGameObject(this);

            // ApplyAttack checks this flag, so only the first player hit triggers a deflect.
            WasDeflected = true;

            if (_fsm.IsInState((byte)TaskmasterShieldState.Recall)) {
                // Flipping while recalling reverses the facing that Knockdown Init reads, so the
                // knock speed points the opposite way from a knock taken in other states.
                HorizontalFlipped = !HorizontalFlipped;
            }

            // The shield stops dealing damage once knocked away.
            _currentDamageInfo?.NullifyAttack();
            _currentDamageInfo = null;

            // We want to skip the following fsm change if we just dropped the shield
            if (IsDropped) {
                return;
            }

            _fsm.ChangeState((byte)TaskmasterShieldState.Knockdown);
        }

        /// <inheritdoc />
        public override void ProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
        {
            base.ProcessMessage(sender, messageType, param);

            if (messageType == (int)DamageInfoEx.MessageTypes.ProjectileSetRecallOffset) {
                // The cast throws if message 95 arrives with any other parameter type.
                var typedParams = (FloatNetworkMessageExtraInfo)param;
                RecallAngleOffset = typedParams.Value;
                Recall();
                return;
            }
        }

        /// <summary>
        /// Apply recall movement upon <see cref="Recall"/> being called.
        /// <seealso cref="RecallAngleOffset"/>
        /// </summary>
        public void ApplyRecallMovement()
        {
            // With no offset the direction lies along X, signed by facing. The offset is added to
            // that angle before the unit vector is rebuilt, which tilts the whole return path.
            var invertedForward = ParisMath.Vector2FromAngle(ParisMath.Angle(ParisMath.InvertFacing(Vector2.UnitX, !IsFacingRight)) + RecallAngleOffset);
            var recallDirection = ParisMath.ToVector3(invertedForward);
            // Uses the current facing, so any flip made before this call changes the return
            // direction.
            BodyComponent.Displacement.MaxSpeed = recallDirection * RecallSpeed;
            // Acceleration takes the absolute value per axis while MaxSpeed keeps the sign. With
            // offset 0 this gives MaxSpeed of ±500 on X and Acceleration of 10000 on X, 0 on the
            // other axes.
            BodyComponent.Displacement.Acceleration = ParisMath.Abs(recallDirection) * RecallAcceleration;
        }

        /// <summary>
        /// Initiate recall without delay (see <see cref="SpinInPlaceDelay"/>
        /// and <see cref="SpinInPlaceHoldDuration"/>).
        /// </summary>
        public void Recall()
        {
            // No state guard: this forces Recall from any state, including Dropped or Knockdown.
            _fsm.ChangeState((byte)TaskmasterShieldState.Recall);
        }

        /// <inheritdoc/>
        public override AttackResult ApplyAttack(GameObject2d attacker, int attackBoxIndex, DamageInfo dmg, int vulnerabilityBoxIndex)
        {
            // Ignored attacks return early and never reach the deflect logic.
            if (ShouldIgnoreAttack(dmg))
                return AttackResult.Unaffected;

            // Hardcoded collisions are just for taskmaster
            bool hitByPlayerProjectile = CanCollideWithPlayerProjectiles && dmg.Owner is Projectile ownerProjectile && ownerProjectile.GetAttackBoxDefaultType().HasFlag(CollisionFlag.PlayerProjectile);

            if (!WasDeflected && (hitByPlayerProjectile || dmg.Owner is Player)) {
                // The attacker is sent with message 62 before Deflect changes state, so the
                // receiver sees the shield still in its pre-knock state.
                SendMessage(this, (int)GameNetworkMessageType.ProjectileDeflected, new GameObjectNetworkMessageExtraInfo(attacker));

                Deflect();
            }

            // Always Unaffected: the shield takes no damage, it only gets knocked away.
            return AttackResult.Unaffected;
        }

        /// <inheritdoc/>
        public override void OnAttackOutcome(AttackResult attackResult, int attackBoxIndex, int vulnerabilityBoxIndex)
        {
            base.OnAttackOutcome(attackResult, attackBoxIndex, vulnerabilityBoxIndex);

            if (attackResult.Result == AttackResult.BlockedResults.Deflected) {
                // Here the other side blocked the shield, so the victim of the shield's attack is
                // reported as the deflector.
                SendMessage(this, (int)GameNetworkMessageType.ProjectileDeflected, new GameObjectNetworkMessageExtraInfo(attackResult.Victim));
                Deflect();
            }
        }

        /// <inheritdoc/>
        protected override void OnHitWall(bool hasHitGround)
        { } // Hitting a wall or ceiling has no effects on the shield.

        /// <inheritdoc/>
        public override void StateIdle(StateStep stateStep, float deltaTime)
        {
            base.StateIdle(stateStep, deltaTime);

            switch (stateStep) {
                case StateStep.Init:
                    _localTimer = 0.0f;
                    // Clears any offset from an earlier recall, so a fresh throw returns straight
                    // unless a new offset is set.
                    RecallAngleOffset = 0.0f;
                    break;
                case StateStep.Update:
                    // Wait a bit before spinning in place.
                    _localTimer += deltaTime;
                    // Spin starts early when the shield meets the camera edge on X or any
                    // playfield collision, so it does not keep flying off the playable area.
                    if (_localTimer >= SpinInPlaceDelay || BodyComponent.CameraCollision.X != 0 || ParisMath.ToVector2(BodyComponent.PlayfieldCollision) != Vector2.Zero) {
                        _fsm.ChangeState((byte)TaskmasterShieldState.SpinInPlace);
                        return;
                    }
                    break;
                case StateStep.Release:
                case StateStep.Fixed:
                case StateStep.Draw:
                default:
                    break;
            }
        }

        /// <summary>
        /// Spin in place
        /// </summary>
        /// <seealso cref="SpinInPlaceDelay"/>
        /// <see cref="SpinInPlaceHoldDuration"/>
        /// <param name="stateStep"></param>
        /// <param name="deltaTime"></param>
        public void StateSpinInPlace(StateStep stateStep, float deltaTime)
        {
            switch (stateStep) {
                case StateStep.Init:
                    // Zero max speed and acceleration hold the shield still while it spins.
                    BodyComponent.Displacement.MaxSpeed = Vector3.Zero;
                    BodyComponent.Displacement.Acceleration = Vector3.Zero;
                    _localTimer = 0;
                    break;
                case StateStep.Update:
                    // Play sound
                    if (IsVisibleOnScreen) {
                        AudioManagerBase.Singleton.PlaySound(FlySoundLoop);
                    }

                    // Wait a bit before recalling
                    _localTimer += deltaTime;
                    // The >= test with a duration of 0 leaves on the first Update, so the spin
                    // lasts only that one tick.
                    if (_localTimer >= SpinInPlaceHoldDuration) {
                        _fsm.ChangeState((byte)TaskmasterShieldState.Recall);
                        return;
                    }
                    break;
                case StateStep.Release:
                case StateStep.Fixed:
                case StateStep.Draw:
                default:
                    break;
            }
        }

        /// <summary>
        /// Return shield to owner.
        /// </summary>
        /// <param name="stateStep"></param>
        /// <param name="deltaTime"></param>
        public void StateRecall(StateStep stateStep, float deltaTime)
        {
            switch (stateStep) {
                case StateStep.Init:

                    // Play sound.
                    AudioManagerBase.Singleton.PlaySound(ReturnSound);

                    //  Reset movement.
                    BodyComponent.Displacement.Speed = Vector3.Zero;
                    // A nonzero offset means the path no longer follows the taskmaster's aim, so
                    // the hit is removed. With offset 0 the existing attack is refreshed and stays
                    // live on the way back.
                    if (RecallAngleOffset != 0.0f) {
                        // Kill attack if aiming differently than taskmaster.
                        _currentDamageInfo?.NullifyAttack();
                        _currentDamageInfo = null;
                    }
                    else {
                        _currentDamageInfo?.RefreshAttack(false);
                    }

                    ApplyRecallMovement();
                    _localTimer = 0.0f;
                    break;
                case StateStep.Update:
                    // Play sound.
                    if (IsVisibleOnScreen) {
                        AudioManagerBase.Singleton.PlaySound(FlySoundLoop);
                    }

                    // Update movement
                    _localTimer += deltaTime;

                    // Check for pickup
                    //  Raycast each interval.
                    const int detectionIntervalCount = 8;
                    // Compared squared to skip a square root: the default 16 px radius becomes
                    // 256.
                    float detectionDistanceSq = PickUpDetectionDistanceOnRecall * PickUpDetectionDistanceOnRecall;
                    var posr = ParisMath.ToVector2(BodyComponent.PreviousPosition);
                    var posn = Position2D;
                    // With no owner the test is against the origin, so a recall near the origin
                    // can still report a pickup.
                    var ownerPos = Owner?.Position2D ?? Vector2.Zero;
                    for (int i = 0; i < detectionIntervalCount; i++) {
                        // Samples eight points between the current and previous positions, at
                        // fractions 0, 1/8 ... 7/8, so a fast shield cannot pass through the
                        // owner's pickup radius between two ticks. For example, a 16 px move in
                        // one tick is checked every 2 px. The previous position itself (fraction
                        // 1) is never tested.
                        if (Vector2.DistanceSquared(ParisMath.Lerp(posn, posr, (i / (float)detectionIntervalCount)), ownerPos) < detectionDistanceSq) {
                            if (HasAuthority) {
                                SendMessage(Owner, (int)GameNetworkMessageType.TaskmasterShieldCatch, null);
                            }
                            // Returns even without authority, so the timeout and collision checks
                            // below are skipped on any tick the owner is in range. The shield
                            // stays in Recall until the owner acts on the message.
                            return;
                        }
                    }

                    // The 5 second cap and any camera or playfield contact end the recall through
                    // Deflect. That leads to Knockdown, not back to the owner.
                    if (_localTimer >= 5.0f || BodyComponent.CameraCollision.X != 0 || ParisMath.ToVector2(BodyComponent.PlayfieldCollision) != Vector2.Zero) {
                        Deflect();
                        return;
                    }
                    break;
                case StateStep.Release:
                case StateStep.Fixed:
                case StateStep.Draw:
                default:
                    break;
            }
        }

        /// <summary>
        /// Knockdown state. Shield in this state falls normally until it either
        /// returns to recall state or it reaches ground, in which case it switches
        /// to the <see cref="StateDropped"/> state.
        /// </summary>
        /// <param name="stateStep"></param>
        /// <param name="deltaTime"></param>
        public void StateKnockdown(StateStep stateStep, float deltaTime)
        {
            switch (stateStep) {
                case StateStep.Init:

                    // Notify taskmaster
                    if (HasAuthority) {
                        // Only the authoritative instance notifies the owner, so the message is
                        // sent once across the network.
                        SendMessage(Owner, (int)GameNetworkMessageType.TaskmasterShieldDeflect, null);
                    }

                    Animator.CurrentAnimationID = ShieldDeflectAnim.GetAnimID();
                    // Only Z gets a max speed, for gravity; the XY max speed is 0 while the
                    // starting XY speed comes from KnockdownSpeedXY.
                    BodyComponent.Displacement.MaxSpeed = Vector3.UnitZ * GameSettings.Singleton.GravityMaxSpeed;
                    BodyComponent.Displacement.Acceleration = new Vector3(KnockdownAccelerationXY, KnockdownAccelerationXY, GameSettings.Singleton.GravityAcceleration);
                    // Starts at 120 on X, signed by facing, and 200 on Z with the defaults.
                    BodyComponent.Displacement.Speed = ParisMath.InvertFacing(new Vector3(KnockdownSpeedXY, 0, KnockdownSpeedZ), !IsFacingRight);
                    break;
                case StateStep.Update:
                    if (IsOnGround) {
                        // Only touching the ground ends the fall, and hitting walls does nothing,
                        // so this state lasts until landing.
                        _fsm.ChangeState((byte)TaskmasterShieldState.Dropped);
                        return;
                    }
                    break;
                case StateStep.Release:
                case StateStep.Fixed:
                case StateStep.Draw:
                default:
                    break;
            }
        }

        /// <summary>
        /// Dropped state. Shield on ground which can be picked up by taskmaster.
        /// </summary>
        /// <param name="stateStep"></param>
        /// <param name="deltaTime"></param>
        public void StateDropped(StateStep stateStep, float deltaTime)
        {
            switch (stateStep) {
                case StateStep.Init:

                    // Restarts the timer so PickUpDetectionDelay counts from the moment of
                    // landing.
                    _localTimer = 0.0f;

                    break;
                case StateStep.Update:
                    _localTimer += deltaTime;
                    // Pickup needs all of these: the delay has passed, both shield and owner are
                    // grounded, and the owner is a living Taskmaster that is recovering its shield
                    // and within the ground radius. The shield stays Dropped until the owner
                    // responds.
                    if (_localTimer >= PickUpDetectionDelay
                     && IsOnGround
                     && Owner is Taskmaster ownerTm
                     && ownerTm.IsRecoveringShield
                     && ownerTm.IsOnGround
                     && !ownerTm.IsDead
                     && Vector2.DistanceSquared(Position2D, Owner.Position2D) < (PickUpDetectionDistanceDroppedOnGround * PickUpDetectionDistanceDroppedOnGround)) {
                        if (HasAuthority) {
                            // Resent every tick while the conditions hold, until the owner changes
                            // the shield's state.
                            SendMessage(Owner, (int)GameNetworkMessageType.TaskmasterShieldPickup, null);
                        }
                    }
                    break;
                case StateStep.Release:
                case StateStep.Fixed:
                case StateStep.Draw:
                default:
                    break;
            }

        }

        #region Serialized fields

        /// <summary>
        /// These values start at 3, after the states the base class registers, and they are cast to
        /// byte for the state machine.
        /// </summary>
        public enum TaskmasterShieldState
        {
            SpinInPlace = 3,
            Recall = 4,
            Knockdown = 5,
            Dropped = 6,
        }

        /// <summary>
        /// Gets or sets the delay in seconds before spinning in place.
        /// </summary>
        [GameObjectAttributes]
        [Category("Behaviour")]
        [Description("Delay before spin in place.")]
        public float SpinInPlaceDelay { get; set; } = 1.0f;

        /// <summary>
        /// Gets or sets the hold duration of the spin in place move in seconds.
        /// Even when the duration is 0, spin in plae should be visible for at least
        /// a frame.
        /// </summary>
        [GameObjectAttributes]
        [Category("Behaviour")]
        [Description("Duration to hold spin in place.")]
        public float SpinInPlaceHoldDuration { get; set; } = 1.3f;

        /// <summary>
        /// Gets or sets the recall speed.
        /// </summary>
        [GameObjectAttributes]
        [Category("Behaviour")]
        [Description("Speed to recall to owner")]
        public float RecallSpeed { get; set; } = 500;

        /// <summary>
        /// Gets or sets the recall acceleration.
        /// </summary>
        [GameObjectAttributes]
        [Category("Behaviour")]
        [Description("Acceleration to recall to owner")]
        public float RecallAcceleration { get; set; } = 10000;

        /// <summary>
        /// Gets or sets the speed in Z of the knockdown.
        /// </summary>
        [GameObjectAttributes]
        [Category("Behaviour")]
        [Description("Speed to knock down")]
        public float KnockdownSpeedZ { get; set; } = 200.0f;

        /// <summary>
        /// Gets or sets the speed in XY of the knockdown.
        /// </summary>
        [GameObjectAttributes]
        [Category("Behaviour")]
        [Description("Speed to knock down")]
        public float KnockdownSpeedXY { get; set; } = 120.0f;

        /// <summary>
        /// Gets or sets the acceleration in XY of the knockdown.
        /// </summary>
        [GameObjectAttributes]
        [Category("Behaviour")]
        [Description("Speed to knock down")]
        public float KnockdownAccelerationXY { get; set; } = 120.0f;

        /// <summary>
        /// Detection distance (in pixels) for taskmaster to pick up the shield whe recalled.
        /// </summary>
        [GameObjectAttributes]
        [Category("Behaviour")]
        [Description("Detection distance for taskmaster to pick up shield")]
        public float PickUpDetectionDistanceOnRecall { get; set; } = 16.0f;

        /// <summary>
        /// Detection distance (in pixels) for taskmaster to pick up the shield when dropped on ground.
        /// </summary>
        [GameObjectAttributes]
        [Category("Behaviour")]
        [Description("Detection distance for taskmaster to pick up shield")]
        public float PickUpDetectionDistanceDroppedOnGround { get; set; } = 16.0f;

        /// <summary>
        /// Gets or sets the delay before taskmaster can pick up shield, after reaching <see cref="StateDropped"/> state.
        /// </summary>
        [GameObjectAttributes]
        [Category("Behaviour")]
        [Description("Delay before pickup can be done by taskmaster.")]
        public float PickUpDetectionDelay { get; set; } = 0.5f;

        /// <summary>
        /// Gets or sets the animation to play when the shield is deflected.
        /// </summary>
        [GameObjectAttributes]
        [Category("Animation")]
        [Description("Animation to play when the shield is deflected.")]
        public AnimationID ShieldDeflectAnim { get; set; } = new AnimationID("Shieldfalling");

        #endregion

    }
}
