/*
 * Holds the enemy's reaction and attack state handlers, plus helpers that choose and time grab
 * follow-ups. Each state method is called by the state machine with a StateStep and switches on
 * it: Enter sets up motion and animation, Update ticks timers and decides the next state, and Exit
 * undoes per-state flags. The handlers share _localTimer as a per-state countdown and reuse it for
 * different purposes in different states. They also share the BodyComponent.Displacement speed,
 * acceleration and max-speed vectors, and gate network-sensitive decisions on HasAuthority. The
 * grab helpers read the next entry of the current enemy attack's list to pick a multi-hit or a
 * throw, and derive the grab timers from animation length and attack settings.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using NLog;
using Paris.Engine;
using Paris.Engine.Combat;
using Paris.Engine.Data;
using Paris.Engine.Effects;
using Paris.Engine.FSM;
using Paris.Engine.Graphics;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Helper;
using Paris.Engine.Messaging;
using Paris.Engine.Scene;
using Paris.Game.Attacks;
using Paris.Game.Combat;
using Paris.Game.Data;
using Paris.Game.Damage;

namespace Paris.Game.Actor
{
    public partial class Enemy : NonPlayerCharacter, Paris.Engine.GameObject.ICameraBlockWaveObject, IFlying
    { 
        /// <summary>
        /// Stagger: halts the enemy, plays the stagger animation and effects, and counts
        /// StaggerDuration down before calling FinishHurt.
        /// </summary>
        protected virtual void StateStagger(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    // Max speed is nonzero only on Z, so only the gravity axis keeps a usable cap
                    // while staggered; X and Y get the walk acceleration scaled by the current
                    // movement speed factor.
                    BodyComponent.Displacement.Speed = Vector3.Zero;
                    BodyComponent.Displacement.MaxSpeed = new Vector3(0, 0, GravityMaxSpeed);
                    var walkAccel = WalkAcceleration * CurrentMovementSpeedFactor;
                    BodyComponent.Displacement.Acceleration = new Vector3(walkAccel, walkAccel, GravityAcceleration);

                    PlayAnimation(StaggerAnim.ID);
                    PlayStaggerFX();

                    // A stagger only also runs the normal hit reaction when the pending hit's
                    // extended damage info allows a sonic stagger; the null-conditional compared
                    // with true treats a missing DamageInfoEx as false.
                    if (_pendingHitReceivedResult != null && 
                        _pendingHitReceivedResult.DamageInfoEx?.CanInflictSonicStagger == true)
                        StartNormalHit();

                    _localTimer = StaggerDuration;
                    break;

                case StateStep.Update:
                    // The hit reaction is updated before the freeze check, so it keeps ticking
                    // while frozen even though the stagger timer does not.
                    UpdateNormalHit(deltaTime);

                    if (IsFrozen) 
                        break;

                    // For example, with StaggerDuration 0.5 at about 60 updates per second,
                    // FinishHurt is reached after roughly 30 updates.
                    _localTimer -= deltaTime;
                    if (_localTimer <= 0)
                    {
                        // Execution continues after FinishHurt, so the airborne deceleration below
                        // is still applied in this same update.
                        FinishHurt();
                    }

                    if (IsFlying || !IsOnGround)
                    {
                        // While flying or off the ground, X and Y are slowed by a fixed -500
                        // override deceleration and Z is left untouched.
                        BodyComponent.Displacement.OverrideDeceleration = new Vector3(-500, -500, 0);
                    }
                    break;

                case StateStep.Exit:
                    StopNormalHit();
                    ClearStaggerInstigator();

                    // Speed is reset on exit only when the enemy is flying or airborne, matching
                    // the case that received the override deceleration.
                    if (IsFlying || !IsOnGround)
                        BodyComponent.Displacement.ResetSpeed();
                    break;
            }
        }

        /// <summary>
        /// Knockdown fall: launches the enemy, waits one update for colliders, then on landing
        /// resolves a burn detonation, a bounce, KO or the normal finish. A five-second timer caps
        /// how long the fall can last.
        /// </summary>
        protected virtual void StateKnockdownFall(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    // Flying-type enemies ignore replicated speed while falling; Exit sets this
                    // back to false.
                    IgnoreReplicatedSpeed = IsFlyingType;
                    if (HasAuthority)
                        _wantsToReleaseCurrentSlot = true;

                    IsFlying = false;

                    StartKnockdownHit();

                    // When the hit that caused the knockdown also killed the enemy, pre-death
                    // starts right away in Enter.
                    if (_currentHitReceivedResult?.VictimHasJustDied == true)
                    {
                        StartPreDeath();
                    }

                    // don't update colliders until a frame passes, otherwise OnGroundCollision may go missing
                    IsWaitingForCollisionUpdate = true;
                    EnableFallOffBottomIfKO();

                    // ensure that clients can interrupt at the perfect moment
                    _replication.SuggestForcePacketReplicationForKnockdown = true;

                    _localTimer = 5; // a "safe" amount of time
                    break;

                case StateStep.Update:
                    // The pattern matches only when the pre-death timer holds a value at or below
                    // zero. The authority despawns the enemy, while other peers zero the X and Y
                    // of speed, max speed and acceleration by multiplying with (0, 0, 1), leaving
                    // Z motion intact.
                    if (_preDeathTimer is <= 0)
                    {
                        if (HasAuthority)
                            Despawn();
                        else
                        {
                            BodyComponent.Displacement.Speed *= new Vector3(0, 0, 1);
                            BodyComponent.Displacement.MaxSpeed *= new Vector3(0, 0, 1);
                            BodyComponent.Displacement.Acceleration *= new Vector3(0, 0, 1);
                        }
                    }

                    // Pre-death and the knockdown hit are updated before the hit-reaction check,
                    // so both tick even before the reaction has started.
                    UpdatePreDeath(deltaTime);

                    UpdateKnockdownHit(deltaTime);

                    // Until the hit reaction starts, break leaves the switch, so the landing
                    // checks and the safety timer both stay idle.
                    if (!HasStartedHitReaction)
                    { 
                        break;
                    }

                    // The wait flag consumes one whole update. It is cleared and break also skips
                    // the safety timer for that update, which gives colliders a frame to refresh
                    // after Enter or a bounce.
                    if (IsWaitingForCollisionUpdate)
                    {
                        IsWaitingForCollisionUpdate = false;
                        break;
                    }
                    else
                    {
                        // if we are traveling downwards at the bottom of the wave, we should just end/death instead of remaining suspended in midair at the bottom
                        var isBottomReached = !_isKnockdownHitPaused &&
                                              !IsOnGround &&
                                              HasAuthority &&
                                              BodyComponent.Displacement.MaxSpeed.Z == 0 &&
                                              BodyComponent.FloorHeight == Position.Z;

                        // Frozen enemies never resolve a landing; they stay in this branch until
                        // unfrozen or until the safety timer runs out.
                        if ((IsOnGround || isBottomReached) && !IsFrozen)
                        {
                            // check for reactions to landing
                            var activeFxFromVictimChanges = false;
                            // A burn detonation on landing takes priority over any bounce, and
                            // _hasBurnDetonated guards it from repeating.
                            if (StatusEffectList.HasStatusEffect(StatusEffectType.Burning) &&
                                !_hasBurnDetonated)
                            {
                                DoBurnDetonation();
                                activeFxFromVictimChanges = true;
                            }
                            else if (CanKnockdownBounce && ShouldKnockdownBounce)
                            {
                                // The argument stays true until the large bounce has finished.
                                // Setting the wait flag means the next update only clears it, so
                                // ground contact is not tested again in the update right after the
                                // bounce starts.
                                StartKnockdownBounce(!_hasFinishedLargeBounce);
                                IsWaitingForCollisionUpdate = true;

                                // The bounce animation is only started when it is not already
                                // playing, so repeated bounces do not restart it.
                                if (Animator.CurrentAnimationName != KnockdownBounceAnim.ID)
                                {
                                    PlayAnimation(KnockdownBounceAnim.ID);
                                }
                            }
                            else
                            {
                                // if character has died or is at zero health, put into death state, otherwise finish it off
                                if (IsKO)
                                {
                                    // These breaks leave the switch, so the client-side clearing
                                    // below and the safety timer are skipped on the landing
                                    // update.
                                    _fsm.ChangeState(KOState);
                                    break;
                                }
                                else
                                {
                                    FinishKnockdownFall();
                                    break;
                                }
                            }

                            // On non-authority peers the current hit result is dropped after a
                            // bounce, but it is kept when a burn detonation just played.
                            if (!HasAuthority && !activeFxFromVictimChanges)
                            {
                                _currentHitReceivedResult = null;
                            }
                        }
                        else 
                        {
                            // This is true on the first descent of a launch whose ground-bounce
                            // factor is above 1 while no bounce is queued. It marks the large
                            // bounce as done and clears _hasBounced, which later makes
                            // StartKnockdownBounce receive false.
                            bool passedThreshold = !_hasFinishedLargeBounce &&
                                                   !IsOnGround &&
                                                   !ShouldKnockdownBounce &&
                                                   BodyComponent.Displacement.Speed.Z <= 0 &&
                                                   _currentHitReceivedResult != null &&
                                                   (_currentHitReceivedResult.DamageInfo as DamageInfoEx).KnockdownGroundBounceFactor > 1;

                            if (passedThreshold)
                            {
                                _hasBounced = false;
                                _hasFinishedLargeBounce = true;
                                if (Animator.CurrentAnimationName != KnockdownDescendingAnim.ID)
                                {
                                    PlayAnimation(KnockdownDescendingAnim.ID);
                                }
                            }
                            else if (BodyComponent.Displacement.Speed.Z <= 0 &&
                                     Animator.CurrentAnimationName == KnockdownAscendingAnim.ID &&
                                     KnockdownDescendingAnim.ID != KnockdownAscendingAnim.ID)
                            {
                                PlayAnimation(KnockdownDescendingAnim.ID);
                            }
                        }
                    }

                    // This is the safety countdown set to 5 in Enter. When it expires, bosses
                    // still end through KO or the normal finish, while other enemies are despawned
                    // directly.
                    _localTimer -= deltaTime;
                    if (_localTimer <= 0)
                    {
                        if (this is Boss)
                        {
                            // after X time, play death animation and finish - no infinite bouncing boss, thanks
                            if (IsKO)
                            {
                                _fsm.ChangeState(KOState);
                            }
                            else
                            {
                                FinishKnockdownFall();
                            }
                        }
                        else
                        {
                            Despawn();
                        }
                    }
                    break;

                case StateStep.LateUpdate:
                    // LateUpdate is handled only by this state among those here, and it lets the
                    // knockdown hit do its post-update work.
                    PostUpdateKnockdownHit(deltaTime);
                    break;

                case StateStep.Exit:
                    IgnoreReplicatedSpeed = false;

                    // Pre-death is ended on exit only for dead enemies, and they may also be
                    // removed from the wave's active set.
                    if (IsDead)
                    {
                        EndPreDeath();

                        if (DeactivateInWaveWhenDead)
                            IsActiveInWave = false;
                    }

                    // The forced replication target is always cleared first. It is set again only
                    // when the next state is Thrown and the thrower differs from the instigator of
                    // the knockdown, so that thrower receives the forced packet.
                    _replication.ForcePacketReplicationTo = null;

                    if (_fsm.NextState == (byte)EnemyState.Thrown && _currentHitReceivedResult != null && _pendingHitReceivedResult != null)
                    {
                        if (_currentHitReceivedResult.Instigator != _pendingHitReceivedResult.Instigator)
                        {
                            _replication.ForcePacketReplicationTo = _currentHitReceivedResult.Instigator as Character;
                        }
                    }

                    StopKnockdownHit();

                    // A fresh random flying-recover delay is rolled on every exit from the fall.
                    _flyingRecoverDelayTimer = FlyingRecoverDelay.GetRandomFloat();
                    break;
            }

        }

        /// <summary>
        /// Dive attack: records the starting position, switches to recovery on landing or on
        /// climbing back to the start height, and lets BaseStateAttack handle each step afterwards.
        /// </summary>
        public virtual void StateDiveAttack(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    IsFlying = false;
                    _diveAttackStartPos = Position;

                    break;

                case StateStep.Update:
                    // For example, a dive starting at Z 100 enters recovery either on touching the
                    // ground, or while rising again (Z speed above 0) once Z reaches 100 or more.
                    // Both cases require the Normal phase.
                    if ((IsOnGround || (BodyComponent.Displacement.Speed.Z > 0 && Position.Z >= _diveAttackStartPos.Z)) && 
                        CurrentAttackPhase == AttackPhase.Normal)
                    {
                        CurrentAttackPhase = AttackPhase.Recovery;

                        if (CurrentAttack is not null)
                        {
                            PlayAttackAnimation(CurrentAttack, CurrentAttack.AnimNormal.AnimRecovery.ID);
                        }
                    }
                    else if (!_fsm.HasChanged && UpdateAttack(deltaTime))
                    {
                        _wasStateInterrupted = false;
                        FinishAttack();
                        // Returning here skips the BaseStateAttack call at the end for this
                        // update.
                        return;
                    }
                    break;
                case StateStep.Exit:
                    // Exit sets IsFlying back to true whatever the next state is.
                    IsFlying = true;
                    break;
            }

            BaseStateAttack(stateStep, deltaTime);
        }

        /// <summary>
        /// Charge: a startup animation, then a straight sprint along the charge direction, ended by
        /// a stop delay, by passing the target or by hitting the playfield, followed by recovery.
        /// </summary>
        protected virtual void StateCharge(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    // The attack starts in the Startup phase; the sprint velocity is only set once
                    // the startup animation finishes.
                    StartAttack(CurrentAttack, false, HomingDataType.Normal, true, AttackPhase.Startup);
                    CanBeMovedByClientAttack = false;

                    Face(Target);

                    // Charge will only start if the enemy is on the screen's field of view, otherwise it will do an attack warning
                    _localTimer = 0;
                    // Off-screen enemies show a warning on the side of the camera centre they are
                    // on and wait 1 second; on-screen ones keep a timer of 0 and do not wait.
                    _chargeEnteredScreen = IsFullyOnScreen;
                    if (!IsVisibleOnScreen)
                    {
                        // indicate with a warning that we are going to charge from outside of screen
                        if (Position.X > Scene2d.Active.CurrentCamera.CenterPos.X)
                            PlayAttackWarning(Direction.Right);
                        else
                            PlayAttackWarning(Direction.Left);

                        _localTimer = 1.0f;
                    }

                    break;

                case StateStep.Update:
                    // if not visible and we have a time limit, wait for it before charging
                    if (!IsVisibleOnScreen)
                    {
                        // The warning delay only counts down while off-screen. Once the enemy
                        // becomes visible, the warning stops and any remaining delay is ignored.
                        // Once the delay runs out while still off-screen, the charge proceeds
                        // anyway.
                        TickAttackWarning(deltaTime);
                        if (_localTimer > 0)
                        {
                            _localTimer -= deltaTime;
                            break;
                        }
                    }
                    else if (_warning != null)
                        StopAttackWarning();


                    // On the update the startup animation finishes, the horizontal speed and
                    // acceleration are both scaled by the charge direction, and max speed mirrors
                    // the speed on X and Y, with the gravity cap on Z.
                    if (Animator.Finished && CurrentAttackPhase == AttackPhase.Startup)
                    {
                        // update towards the target one last time to correct the charge's angle
                        Face(Target);

                        // set velocity depending on horizontal flip
                        var horizLimits = GetChargeDirection();
                        BodyComponent.Displacement.Speed = new Vector3(
                            CurrentAttack.HorizontalDisplacement.Speed * horizLimits,
                            0);

                        BodyComponent.Displacement.Acceleration = new Vector3(
                            CurrentAttack.HorizontalDisplacement.Deceleration * horizLimits,
                            GravityAcceleration);

                        BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.Speed.WithZ(GravityMaxSpeed);
                    }

                    if (!_fsm.HasChanged && UpdateAttack(deltaTime))
                    {
                        _wasStateInterrupted = false;
                        FinishAttack();
                        return;
                    }

                    // In the Normal phase _localTimer is reused as the sprint-stop countdown,
                    // where 0 means the stop has not been triggered yet.
                    if (CurrentAttackPhase == AttackPhase.Normal)
                    {
                        // triggers camera collisions once fully on screen
                        if (IsFullyOnScreen)
                        {
                            _chargeEnteredScreen = true;
                            TryActivateCameraCollisions();
                        }

                        // when time reaches 0, duration of sprint is over
                        if (_localTimer == 0 && // hasn't been triggered yet
                            Target != null && // if there is to face with
                            !IsFacing(Target)) // and we are not facing
                        {
                            // Once the charger has passed its target and no longer faces it, the
                            // sprint continues for ChargeStopDelay more seconds before stopping.
                            _localTimer = ChargeStopDelay;
                        }

                        // Setting the timer to deltaTime makes the subtraction below reach exactly
                        // 0 in this same update, so recovery starts immediately after the
                        // collision.
                        if (HasChargeAttackCollidedWithPlayField)
                            _localTimer = deltaTime; // end sprint right after collision happened

                        if (_localTimer > 0)
                        {
                            _localTimer -= deltaTime;
                            if (_localTimer <= 0)
                            {
                                // The bounce reverses the X direction: moving right (X speed above
                                // 0) gives a bounce speed times -1. It also adds an upward Z speed
                                // and applies gravity.
                                if (BounceBackOnSprintCollisionWithCamera && BodyComponent.CameraCollision.X != 0)
                                {
                                    // if configured to do so, bounce back if we hit the playfield
                                    BodyComponent.Displacement.Speed = new Vector3(
                                        SprintCameraCollisionHorizontalBounce.Speed * -Math.Sign(BodyComponent.Displacement.Speed.X),
                                        0,
                                        SprintCameraCollisionVerticalBounce.Speed
                                    );

                                    BodyComponent.Displacement.MaxSpeed = new Vector3(0, 0, GravityMaxSpeed);

                                    BodyComponent.Displacement.Acceleration = new Vector3(
                                        SprintCameraCollisionHorizontalBounce.Deceleration,
                                        0,
                                        GravityAcceleration
                                    );
                                }
                                else
                                {
                                    // if not, we just stop
                                    BodyComponent.Displacement.Speed = new Vector3(0, 0, BodyComponent.Displacement.Speed.Z);
                                    BodyComponent.Displacement.Acceleration = new Vector3(0, 0, GravityAcceleration);
                                    BodyComponent.Displacement.MaxSpeed = new Vector3(0, 0, GravityMaxSpeed);
                                }

                                // The recovery animation is optional, but the phase changes to
                                // Recovery either way.
                                if (!CurrentAttack.AnimNormal.AnimRecovery.IsEmpty)
                                    PlayAnimation(CurrentAttack.AnimNormal.AnimRecovery.ID);

                                CurrentAttackPhase = AttackPhase.Recovery;
                            }
                        }
                    }
                    break;

                case StateStep.Exit:
                    CanBeMovedByClientAttack = true;

                    // The argument is true while the current step has not reached the end of the
                    // attack list.
                    if (CurrentEnemyAttack != null)
                        StopAttack((CurrentAttackStep < CurrentEnemyAttack.AttackList.Count));

                    BodyComponent.IsAffectedByPlayfieldPassiveSpeed = CanBeAffectedByPlayfieldPassiveSpeed;

                    StopAttackWarning();
                    break;
            }
        }

        /// <summary>
        /// Block: stands still on the block animation for BlockDuration seconds, then returns to
        /// Idle.
        /// </summary>
        public virtual void StateBlock(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    PlayAnimation(BlockAnimName);
                    BodyComponent.Displacement.Speed = Vector3.Zero;
                    BodyComponent.Displacement.Acceleration = new Vector3(0, 0, GravityAcceleration);
                    BodyComponent.Displacement.MaxSpeed = new Vector3(0, 0, GravityMaxSpeed);

                    _localTimer = BlockDuration;
                    break;

                case StateStep.Update:
                    _localTimer -= deltaTime;

                    if (_localTimer <= 0)
                        _fsm.ChangeState(EnemyState.Idle);

                    break;
            }
        }

        /// <summary>
        /// Waits WaitToTurnDuration before turning to face the target; without a target it goes
        /// back to Idle.
        /// </summary>
        protected virtual void StateWaitToTurn(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    // Multiplying by (0, 0, 1) clears horizontal speed and max speed while keeping
                    // vertical motion.
                    BodyComponent.Displacement.Speed *= new Vector3(0, 0, 1);
                    BodyComponent.Displacement.MaxSpeed *= new Vector3(0, 0, 1);

                    if (Animator.CurrentAnimationName != IdleAnimName)
                    {
                        PlayAnimation(IdleAnimName);
                    }

                    _localTimer = WaitToTurnDuration;
                    break;

                case StateStep.Update:
                    if (Target == null)
                    {
                        _fsm.ChangeState(EnemyState.Idle);
                        break;
                    }

                    var newTargetFlip = false;
                    // This is the flip value that would face the target, so a mismatch with
                    // HorizontalFlipped means the target is behind.
                    var flipChanged = ParisMath.GetUpdatedFlipToTarget(Position, Target.Position, HorizontalFlipped);

                    if (_localTimer > 0)
                    {
                        _localTimer -= deltaTime;
                        if (_localTimer <= 0)
                        {
                            newTargetFlip = true;
                        }
                    }

                    // newTargetFlip is true only in the update where the timer crosses zero, so a
                    // turn starts at most once. Separately, the authority returns to Idle as soon
                    // as facing already matches, even before the wait ends.
                    if (newTargetFlip && (flipChanged != HorizontalFlipped))
                    {
                        IsTurningAround = true;
                        PlayAnimation(TurnAnim.ID);
                    }
                    else if (HasAuthority && !IsTurningAround && flipChanged == HorizontalFlipped)
                    {
                        _fsm.ChangeState(EnemyState.Idle);
                    }
                    break;
            }
        }

        /// <summary>
        /// Jump attack: Startup plays until its animation finishes, Normal lasts until the enemy
        /// starts falling, then Recovery lasts until landing. BaseStateAttack runs only on Enter
        /// and Exit.
        /// </summary>
        public virtual void StateJumpAttack(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    IsFlying = false;
                    BaseStateAttack(stateStep, deltaTime);
                    break;
                case StateStep.Update:
                    if (CurrentAttack != null)
                    {
                        if (CurrentAttackPhase == AttackPhase.Startup)
                        {
                            if (Animator.Finished)
                            {
                                // switch from startup (jump) to the leap (mid-air jump)
                                CurrentAttackPhase = AttackPhase.Normal;
                                PlayAttackAnimation(CurrentAttack, CurrentAttack.AnimNormal.AnimLoop.ID);
                            }
                        }
                        else if (CurrentAttackPhase == AttackPhase.Normal)
                        {
                            if (BodyComponent.Displacement.Speed.Z < 0)
                            {
                                // switch from leap to the land (descending)
                                CurrentAttackPhase = AttackPhase.Recovery;
                                PlayAttackAnimation(CurrentAttack, CurrentAttack.AnimNormal.AnimRecovery.ID);
                            }
                        }
                    }

                    // Landing is ignored during Startup, so standing on the ground before takeoff
                    // does not end the attack.
                    if (CurrentAttackPhase != AttackPhase.Startup && IsOnGround && BodyComponent.Displacement.Speed.Z <= 0)
                    {
                        if (!LandAnim.IsEmpty)
                            PlayAnimation(LandAnim.ID);

                        _fsm.ChangeState(EnemyState.Idle);
                    }

                    break;
                case StateStep.Exit:
                    BaseStateAttack(stateStep, deltaTime);
                    break;
            }
        }

        /// <summary>Launched by its thrower: the enemy flies off in its thrown state (leaving its grab reaction lets go of it).</summary>
        public override void DoThrow(Vector3? newPos = null)
        {
            base.DoThrow(newPos);
            _fsm.ChangeState(EnemyState.Thrown);
        }

        /// <summary>
        /// Thrown: flies while synced to the thrower's animation, restores gravity once released,
        /// and on landing either bounces or moves to KO or the thrown knockdown.
        /// </summary>
        public void StateThrown(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    IsFlying = false;

                    PlayAnimation(ThrownAnim.ID);

                    if (HasAuthority)
                        _wantsToReleaseCurrentSlot = true;

                    StartSyncedReactionInstigatorAnimSync();
                    EnableFallOffBottomIfKO();
                    break;

                case StateStep.Update:
                    UpdateSyncedReactionInstigatorAnimSync(SyncedThrownReactionInstigator, deltaTime);
                    // While the instigator sync has gravity disabled (a Z cap of 0), the body
                    // floats. Once the instigator is gone, the gravity acceleration and cap are
                    // restored.
                    if (SyncedThrownReactionInstigator == null && BodyComponent.Displacement.MaxSpeed.Z == 0)
                    {
                        BodyComponent.Displacement.Acceleration = BodyComponent.Displacement.Acceleration.WithZ(GravityAcceleration);
                        BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.MaxSpeed.WithZ(GravityMaxSpeed);
                    }

                    // Landing counts only after the grabber has released the body, and not while it still rises from the throw.
                    if (IsOnGround && GrabInstigator == null && BodyComponent.Displacement.Speed.Z <= 0)
                    {
                        // After a bounce there is no break, so UpdateThrown still runs this
                        // update; the non-bounce branch breaks and skips it.
                        if (ShouldThrownBounce)
                        {
                            StartThrownBounce(); 

                            PlayAnimation(KnockdownBounceAnim.ID);
                        }
                        else
                        {
                            // if character has died or is at zero health, put into death state, otherwise finish it off
                            if (IsKO)
                            {
                                _fsm.ChangeState(KOState);
                            }
                            else
                            {
                                // A packet is forced out before entering the thrown knockdown so
                                // peers learn of the landing.
                                ReplicationNPC.ForcePacketReplication = true;
                                _fsm.ChangeState(EnemyState.ThrownKnockDown);
                            }
                            break;
                        }
                    }
                    else if (BodyComponent.Displacement.Speed.Z <= 0 &&
                             Animator.CurrentAnimationID == KnockdownAscendingAnim.GetAnimID() && 
                             SyncedThrownReactionInstigator == null)
                    {
                        PlayAnimation(KnockdownDescendingAnim.ID);
                    }

                    UpdateThrown(deltaTime);
                    break;

                case StateStep.Exit:
                    ResetThrownAchievementCombo();

                    if (HasAuthority)
                        StopThrown();

                    break;
            }
        }

        /// <summary>
        /// Web pulled: the enemy cannot be hurt while dragged. The pull ends after 1 second, when
        /// the grabber is gone or inactive, or on hitting the playfield on X. The authority then
        /// sends a finish request and picks the next state.
        /// </summary>
        public void StateWebPulled(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    InterruptSpawnSequence();

                    IsFlying = false;

                    CanBeHurt = false;
                    PlayAnimation(HeldAnim.ID);

                    if (HasAuthority)
                        _wantsToReleaseCurrentSlot = true;

                    EnableFallOffBottomIfKO();

                    _localTimer = 1f;
                    // The rigid body is invalidated on both Enter and Exit so collision data is
                    // rebuilt around the pull.
                    Scene.CollisionManager.InvalidateRigidBody(BodyComponent);
                    break;

                case StateStep.Update:
                    _localTimer -= deltaTime;
                    if (HasAuthority && (_localTimer <= 0 || GrabInstigator == null || 
                                         !GrabInstigator.Active || BodyComponent.HasCollidedWithPlayfieldOnX))
                    {
                        _wasStateInterrupted = false;

                        const bool success = false;
                        // The message carries 0 because success is false, and with success false
                        // the state ends in Idle unless a stagger starts.
                        SendMessage(this, MessageType.RequestEnemyWebGrabFinish, new IntNetworkMessageExtraInfo(success ? 1 : 0), true, true);

                        if (BodyComponent.HasCollidedWithPlayfieldOnX)
                        {
                            // A wall hit prefers a stagger; only if StartStagger returns false
                            // does the flow reach the Idle or success change.
                            if (StartStagger())
                            {
                                break;
                            }
                        }
                        
                        if (success)
                            _fsm.ChangeState(EnemyState.WebPullSuccess);
                        else
                            _fsm.ChangeState(EnemyState.Idle);
                    }

                    break;

                case StateStep.Exit:
                    CanBeHurt = true;

                    // The grab reaction is released on exit unless the enemy is passing straight
                    // into Grabbed.
                    if (_fsm.NextState != (byte)EnemyState.Grabbed)
                        StopGrabReaction(StopGrabReason.VictimInterrupted);

                    Scene.CollisionManager.InvalidateRigidBody(BodyComponent);

                    // reposition ourselves to not be in a wall (we may have gotten really close to one while getting webbed)
                    RepositionOutsideWalls();

                    StopWebPulled();
                    break;
            }
        }

        /// <summary>
        /// Grab dive: like the dive attack, but it generates grab detection damage info, moves to
        /// GrabSuccess as soon as a target is caught, and stops the grab when the attack ends
        /// without one.
        /// </summary>
        public virtual void StateGrabDiveAntic(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    IsFlying = false;

                    // if we are diving down, we want to know our start so that we can know when we RETURN to that height to grab, instead of at the floor
                    _diveAttackStartPos = Position;

                    SetGrabTarget(null);
                    if (CurrentAttack == null)
                    {
                        _fsm.ChangeState(EnemyState.Idle);
                        return;
                    }

                    // The grab detection damage info comes from the current attack and is what
                    // detects a target during the dive.
                    CurrentGrabDetectionDamageInfo = CurrentAttack.GenerateDamageInfo(this);

                    break;

                case StateStep.Update:
                    // A caught player that is no longer the active player object cancels the grab.
                    if (GrabTarget != null && GrabTarget is Player { IsActivePlayerObject: false })
                    {
                        StopGrab(StopGrabReason.AttackerDisappeared);
                        return;
                    }

                    // Catching a target resets speed and switches state. The return skips
                    // BaseStateAttack, as do the other early returns here.
                    if (GrabTarget != null)
                    {
                        BodyComponent.Displacement.ResetSpeed();
                        _fsm.ChangeState(EnemyState.GrabSuccess);
                        return;
                    }
                    else if (CurrentAttack == null)
                    {
                        _fsm.ChangeState(EnemyState.Idle);
                        return;
                    }
                    else if ((IsOnGround || (BodyComponent.Displacement.Speed.Z > 0 && Position.Z >= _diveAttackStartPos.Z)) && 
                        CurrentAttackPhase == AttackPhase.Normal)
                    {
                        CurrentAttackPhase = AttackPhase.Recovery;

                        if (CurrentAttack != null)
                            PlayAttackAnimation(CurrentAttack, CurrentAttack.AnimNormal.AnimRecovery.ID);
                    }
                    else if (!_fsm.HasChanged && UpdateAttack(deltaTime))
                    {
                        _wasStateInterrupted = false;
                        StopGrab(StopGrabReason.AttackerDisappeared);
                        return;
                    }
                    break;

                case StateStep.Exit:
                    IsFlying = true;

                    // Exiting into GrabSuccess returns before BaseStateAttack, so its exit
                    // handling only runs for other next states.
                    if (_fsm.NextState == (byte)EnemyState.GrabSuccess)
                        return;

                    break;
            }

            BaseStateAttack(stateStep, deltaTime);
        }

        /// <summary>
        /// Grab antic: validates the attack, stops all motion, plays the start animation and, once
        /// it finishes on the authority, goes to GrabSuccess or stops the grab.
        /// </summary>
        protected virtual void StateGrabAntic(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    if (CurrentAttack == null)
                    {
                        _fsm.ChangeState(EnemyState.Idle);
                        break;
                    }

                    // Only EnemyAttackStats carry the target-change and face-target options, so
                    // any other attack type returns to Idle.
                    var grabAttack = CurrentAttack as EnemyAttackStats;
                    if (grabAttack == null)
                    {
                        _fsm.ChangeState(EnemyState.Idle);
                        break;
                    }

                    if (grabAttack.ShouldChangeTargetOnStart)
                    {
                        UpdateTarget();
                    }

                    if (grabAttack.ShouldFaceTarget)
                    {
                        Face(Target);
                    }

                    // Both speed and max speed are zeroed on every axis, including Z, so the enemy
                    // holds its height during the antic.
                    BodyComponent.Displacement.Speed = Vector3.Zero;
                    BodyComponent.Displacement.MaxSpeed = Vector3.Zero;

                    SetGrabTarget(null);
                    CurrentGrabDetectionDamageInfo = CurrentAttack.GenerateDamageInfo(this);

                    PlayAnimation(CurrentAttack.AnimNormal.AnimStart.ID);

                    if (CurrentGrabDetectionDamageInfo != null)
                        CurrentGrabDetectionDamageInfo.RefreshAttack();

                    break;

                case StateStep.Update:
                    if (GrabTarget != null && GrabTarget is Player { IsActivePlayerObject: false })
                    {
                        StopGrab(StopGrabReason.AttackerDisappeared);
                        break;
                    }

                    // Only the authority resolves the grab, and only after the start animation has
                    // finished.
                    if (Animator.Finished && HasAuthority)
                    {
                        if (GrabTarget != null)
                        {
                            _fsm.ChangeState(EnemyState.GrabSuccess);
                        }
                        else // if grab attack fails
                        {
                            StopGrab(StopGrabReason.AttackerDisappeared);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns the attack-list entry after the current step if it is not a throw, otherwise
        /// GrabMultiHitAttack, otherwise null. For example, with 3 entries and step 0 it checks
        /// index 1, while at step 2 the index 3 is out of range and the fallback is used.
        /// </summary>
        protected virtual MeleeAttackStats GetGrabMultiHit()
        {
            if (CurrentEnemyAttack != null && CurrentAttackStep + 1 < CurrentEnemyAttack.AttackList.Count)
            {
                var heldAttack = (MeleeAttackStats)CurrentEnemyAttack.AttackList[CurrentAttackStep + 1].AttackID.GetAttack();

                if (!IsThrow(heldAttack))
                {
                    return heldAttack;
                }
            }

            var nextAttack = GrabMultiHitAttack;
            if (nextAttack != null)
            {
                return nextAttack.GetAttack();
            }

            return null;
        }

        /// <summary>
        /// Mirrors GetGrabMultiHit: the next list entry is used only if it is a throw, otherwise
        /// the configured ThrowAttack, otherwise null.
        /// </summary>
        protected MeleeAttackStats GetThrowAttack()
        {
            if (CurrentEnemyAttack != null && CurrentAttackStep + 1 < CurrentEnemyAttack.AttackList.Count)
            {
                var heldAttack = (MeleeAttackStats)CurrentEnemyAttack.AttackList[CurrentAttackStep + 1].AttackID.GetAttack();

                if (IsThrow(heldAttack))
                {
                    return heldAttack;
                }
            }

            var nextAttack = ThrowAttack;
            if (nextAttack != null)
            {
                return nextAttack.GetAttack();
            }

            return null;
        }

        protected virtual bool IsThrow(MeleeAttackStats nextAttack)
        {
            // The check uses the attack's name, case-sensitively, so only names containing "Throw"
            // count as throws.
            return nextAttack != null && !string.IsNullOrEmpty(nextAttack.Name) && nextAttack.Name.Contains("Throw");
        }

        /// <summary>
        /// Sets up a grab multi-hit: chooses the loop or start animation and derives the per-hit
        /// duration, the first-hit timer and the total grab duration.
        /// </summary>
        protected virtual void StartGrabMultiHitAttack(MeleeAttackStats grabMultiHitAttack)
        {
            CurrentAttack = grabMultiHitAttack;

            AnimationID grabAnim;
            if (!string.IsNullOrEmpty(CurrentAttack.AnimNormal.AnimLoop.ID))
            {
                grabAnim = CurrentAttack.AnimNormal.AnimLoop;
            }
            else // if not doing any looping animation with the hits, instead try to put the start for the duration of the hits
            {
                grabAnim = CurrentAttack.AnimNormal.AnimStart;
                // Holding the start animation for the hits forces it to be replicated, but only
                // when this instance has authority.
                _forceReplicateAnimation = HasAuthority;
            }

            var animDuration = 0f;
            // If the animation is not found, its duration stays 0 and the hit delay alone sets the
            // timing.
            if (Animator.TryGetAnimationByName(grabAnim.ID, out var grabAnimIndex))
            {
                animDuration = Animator.GetAnimationDuration(grabAnimIndex);
            }

            _grabHitDuration = Math.Max(CurrentAttack.MultiHitDelay, animDuration);

            // take into account the minimum grab duration configured for the attack
            if (CurrentAttack is EnemyAttackStats grabAttack)
            {
                _grabHitDuration = Math.Max(_grabHitDuration, grabAttack.MinimumGrabDuration);
            }

            // The first hit comes after three quarters of a hit duration. For example, a delay of
            // 0.4, an animation of 0.6 and a minimum of 0.5 give a hit duration of 0.6 and a first
            // timer of 0.45.
            _localTimer = _grabHitDuration * 0.75f;

            // Continuing that example with MultiHitCount 3, the grab lasts 3 × 0.6 + 0.45 = 2.25
            // seconds.
            GrabDuration = CurrentAttack.MultiHitCount * _grabHitDuration + _localTimer;

            PlayAnimation(grabAnim.ID);
        }
    }
}
