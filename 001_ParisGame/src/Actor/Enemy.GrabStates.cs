/*
 * Drives an enemy through its spawn sequence (idle, jump/fall, land, run-in), its own
 * grab-and-throw attack, being grabbed by someone else, getting up, and KO/death. Each handler
 * takes a StateStep (Enter, Update, FixedUpdate, Leave, FrameEnd) from either the spawn-sequence
 * FSM or the main FSM, and moves on through ChangeState on one of them. The grab path runs
 * StateGrab, then UpdateGrabMultiHitAttack, then StateThrow; StopGrab can instead divert it to
 * StateGrabAbort. _localTimer is one shared field, and the grab, get-up, grab-reaction and KO
 * states each reset it on Enter before using it as a countdown or stopwatch. Most transitions that
 * end an attack or a grab run only where HasAuthority is true.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Paris.Engine.Data;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Helper;
using Paris.Engine.Messaging;
using Paris.Engine.Physic;
using Paris.Engine.Stages;
using Paris.Game.Attacks;
using Paris.Game.Combat;
using Paris.Game.Data;
using Paris.Game.Damage;
using Paris.Game.System.Attacks;
using Paris.Game.System.Components;
using Paris.Engine;
using Paris.Engine.FSM;
using Paris.Engine.GameObject;
using Paris.Engine.Player;

namespace Paris.Game.Actor
{
    public partial class Enemy : NonPlayerCharacter, ICameraBlockWaveObject, IFlying
    {
        #region SpawnSequence
        /// <summary>
        /// Every step is a no-op, so the spawn-sequence FSM can sit in this state without touching
        /// movement, physics or animation.
        /// </summary>
        protected virtual void SpawnSequenceStateNone(FSM.StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case FSM.StateStep.Enter:
                    break;
                case FSM.StateStep.Update:
                    break;
                case FSM.StateStep.FixedUpdate:
                    break;
                case FSM.StateStep.Leave:
                    break;
                case FSM.StateStep.FrameEnd:
                    break;
            }
        }
        /// <summary>
        /// Enter starts idle movement and plays the idle clip only when a different clip is
        /// current, so an idle loop already running is left as is.
        /// </summary>
        protected virtual void SpawnSequenceStateIdle(FSM.StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case FSM.StateStep.Enter:
                    StartIdleMovement();

                    if (Animator.CurrentAnimationName != IdleAnimName)
                    {
                        PlayAnimation(IdleAnimName);
                    }
                    break;
                case FSM.StateStep.Update:
                case FSM.StateStep.FixedUpdate:
                case FSM.StateStep.Leave:
                case FSM.StateStep.FrameEnd:
                    break;
            }
        }
        /// <summary>
        /// Picks the jump clip from vertical speed. Rising at or above JumpPeakRequiredSpeed gives
        /// JumpUp, rising more slowly gives the apex, and not rising gives JumpDown. With a peak
        /// speed of 2, a Z speed of 5 plays JumpUp, 1 plays the apex and -1 plays JumpDown.
        /// </summary>
        protected virtual void SpawnSequenceStateJumpFall(FSM.StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case FSM.StateStep.Enter:
                    // Without a scene, Enter stops before any clip is chosen and before the flags
                    // below are set.
                    if (Scene is null)
                    {
                        return;
                    }

                    if (BodyComponent.Displacement.Speed.Z > 0f)
                    {
                        if (BodyComponent.Displacement.Speed.Z < GameSettings.Singleton.JumpPeakRequiredSpeed)
                        {
                            PlayAnimation(JumpApexAnim);
                        }
                        else
                        {
                            PlayAnimation(JumpUpAnim);
                        }
                    }
                    else
                    {
                        PlayAnimation(JumpDownAnim);
                    }

                    // Consumed by the first Update that runs with displacement enabled, so landing
                    // can't be detected on that first tick.
                    IsWaitingForCollisionUpdate = true;
                    // Client attacks can't move the enemy while it falls; Leave turns this back
                    // on.
                    CanBeMovedByClientAttack = false;
                    break;
                case FSM.StateStep.Update:
                    // While displacement is off, neither the wait flag is consumed nor landing
                    // checked, so the wait lasts until movement runs.
                    if (!BodyComponent.Displacement.Enabled)
                    {
                        return;
                    }

                    //we need to wait for a collision check until we change to 
                    //ground state. Otherwise we might get into GROUND state immediately when spawning at a higher Z position in the loop state
                    if (IsWaitingForCollisionUpdate)
                    {
                        IsWaitingForCollisionUpdate = false;
                        return;
                    }

                    //when the enemy lands, end the jump sequence.
                    if (IsOnGround && BodyComponent.Displacement.Speed.Z <= 0)
                    {
                        _fsmSpawnSequence.ChangeState((byte)SpawnSequenceState.LAND);
                        return;
                    }

                    string anim = Animator.CurrentAnimationName;
                    if (BodyComponent.Displacement.Speed.Z > 0f)
                    {
                        // Switch to the apex only out of JumpUp, or stay in it. Any other rising case goes back
                        // to JumpUp, so the apex is never entered straight from JumpDown.
                        if (BodyComponent.Displacement.Speed.Z < GameSettings.Singleton.JumpPeakRequiredSpeed && (anim == JumpUpAnim || anim == JumpApexAnim))
                        {
                            anim = JumpApexAnim;
                        }
                        else
                        {
                            anim = JumpUpAnim;
                        }
                    }
                    else if (anim == JumpApexAnim && Animator.Finished)
                    {
                        anim = JumpDownAnim;
                    }

                    // PlayAnimation is called only on a change, so the clip that is already
                    // playing isn't requested again every frame.
                    if (Animator.CurrentAnimationName != anim)
                    {
                        PlayAnimation(anim);
                    }

                    break;
                case FSM.StateStep.FixedUpdate:
                    //if the spawner sets a fall target position, then stop jump fall when the enemy reaches this position.
                    if (Position.Z < SpawnActionFallTargetPosition)
                    {
                        Position = Position.WithZ(SpawnActionFallTargetPosition);
                        BodyComponent.Displacement.ResetSpeed();
                        _fsmSpawnSequence.ChangeState((byte)SpawnSequenceState.LAND);
                    }

                    break;
                case FSM.StateStep.Leave:
                    // Cleared so a later fall isn't stopped at this spawn's target height.
                    SpawnActionFallTargetPosition = 0;
                    CanBeMovedByClientAttack = true;
                    break;
                case FSM.StateStep.FrameEnd:
                    break;
            }
        }

        /// <summary>
        /// Only forwards to the base implementation with the same arguments.
        /// </summary>
        public override void PlayAnimation(string animation, bool keepFrame = false, float speed = 1f)
        {
            base.PlayAnimation(animation, keepFrame, speed);
        }

        /// <summary>
        /// Enter zeroes speed, acceleration and max speed so gravity doesn't move the enemy while
        /// it lands. Update waits for LandAnim only when the enemy has that clip; otherwise it goes
        /// to IDLE on the first Update. Leave restores gravity, or zero vertical acceleration for
        /// flying enemies.
        /// </summary>
        protected virtual void SpawnSequenceStateLand(FSM.StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case FSM.StateStep.Enter:
                    BodyComponent.Displacement.Speed = Vector3.Zero;
                    BodyComponent.Displacement.Acceleration = Vector3.Zero;
                    BodyComponent.Displacement.MaxSpeed = Vector3.Zero;

                    if (Animator.HasAnimationByName(LandAnim))
                    {
                        PlayAnimation(LandAnim);
                    }
                    break;
                case FSM.StateStep.Update:
                    // Without a LandAnim clip, Animator.Finished is never consulted.
                    if (Animator.HasAnimationByName(LandAnim) && !Animator.Finished)
                    {
                        return;
                    }

                    _fsmSpawnSequence.ChangeState((byte)SpawnSequenceState.IDLE);
                    break;
                case FSM.StateStep.Leave:
                    BodyComponent.Displacement.Speed = Vector3.Zero;
                    BodyComponent.Displacement.Acceleration = new Vector3(0, 0, (IsFlying ? 0 : GravityAcceleration));
                    BodyComponent.Displacement.MaxSpeed = new Vector3(0, 0, (IsFlying ? 0 : GravityMaxSpeed));
                    break;
                case FSM.StateStep.FrameEnd:
                    break;
            }
        }

        /// <summary>
        /// Enter enables the body, applies gravity unless the enemy flies, and turns off X boundary
        /// collision and passive playfield speed, so it can move past the X boundaries while
        /// running in. Update steers toward the seek destination and switches to IDLE once it is
        /// reached.
        /// </summary>
        protected virtual void SpawnSequenceStateRunIn(FSM.StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case FSM.StateStep.Enter:
                    BodyComponent.Enabled = true;

                    BodyComponent.Displacement.Speed = Vector3.Zero;
                    BodyComponent.Displacement.Acceleration = new Vector3(0f, 0f, (IsFlying ? 0 : GravityAcceleration));
                    BodyComponent.Displacement.MaxSpeed = new Vector3(0f, 0f, (IsFlying ? 0 : GravityMaxSpeed));
                    BodyComponent.CollideWithBoundaryX = false;
                    BodyComponent.IsAffectedByPlayfieldPassiveSpeed = false;

                    // Only the authoritative instance clears the target.
                    if (HasAuthority)
                    {
                        SetTarget(null, true);
                    }

                    break;
                case FSM.StateStep.Update:
                    UpdateRunning();

                    // Until a seek destination exists, Update only runs UpdateRunning and waits.
                    if (!_movementComponent.HasSeekDestination)
                    {
                        return;
                    }

                    if (!_movementComponent.HasReachedSeekDestination)
                    {
                        // The direction is normalized, or zero when already at the destination.
                        // Speed and acceleration use the walk or run values depending on
                        // _runInUseWalkSpeed, scaled by CurrentMovementSpeedFactor: a RunSpeed of
                        // 4 with a factor of 0.5 gives 2.
                        var direction = (_movementComponent.SeekDestination.Value - Position2D).NormalizedOrZero();
                        MoveInDirection(direction, (_runInUseWalkSpeed ? WalkSpeed : RunSpeed) * CurrentMovementSpeedFactor,
                            (_runInUseWalkSpeed ? WalkAcceleration : RunAcceleration) * CurrentMovementSpeedFactor);
                    }
                    else
                    {
                        _fsmSpawnSequence.ChangeState((byte)SpawnSequenceState.IDLE);
                    }

                    break;
                case FSM.StateStep.Leave:
                    // Boundary collision comes back on, but passive speed is set from
                    // CanBeAffectedByPlayfieldPassiveSpeed rather than forced on.
                    BodyComponent.CollideWithBoundaryX = true;
                    BodyComponent.IsAffectedByPlayfieldPassiveSpeed = CanBeAffectedByPlayfieldPassiveSpeed;
                    EndRunning();
                    break;
                case FSM.StateStep.FrameEnd:
                    break;
            }
        }
        #endregion
        /// <summary>
        /// Adds deltaTime to _localTimer. While it is below _grabHitDuration, the only work is
        /// swapping a finished start clip for the loop clip, or the recovery clip if there is no
        /// loop. Each time the timer reaches the duration it is reset to 0, dropping any overshoot,
        /// and a hit is counted. With MultiHitCount 3 and a duration of 0.5, the count reaches 4 at
        /// about 2.0 s, and the authoritative instance then switches to THROW.
        /// </summary>
        protected virtual void UpdateGrabMultiHitAttack(float deltaTime)
        {
            _localTimer += deltaTime;

            //animates until end of hit duration.
            if (_localTimer < _grabHitDuration)
            {
                //when start animation ends, continue with normal hit animation (looped), if available.
                if (Animator.CurrentAnimation.Name == CurrentAttack.AnimNormal.AnimStart.ID && Animator.Finished)
                {
                    if (!CurrentAttack.AnimNormal.AnimLoop.IsEmpty)
                    {
                        PlayAnimation(CurrentAttack.AnimNormal.AnimLoop);
                        // The flag is set to HasAuthority, so it is true only on the authoritative
                        // instance.
                        _forceReplicateAnimation = HasAuthority;
                    }

                    else if (!CurrentAttack.AnimNormal.AnimRecovery.IsEmpty)
                    {
                        PlayAnimation(CurrentAttack.AnimNormal.AnimRecovery);
                        _forceReplicateAnimation = HasAuthority;
                    }
                }
                return;
            }

            _localTimer = 0f;
            _grabHitCount++;

            //grab shakes until last hit is played!
            if (_grabHitCount > CurrentAttack.MultiHitCount)
            {
                // Only the authoritative instance starts the throw; other instances return without
                // changing state.
                if (HasAuthority)
                {
                    _fsm.ChangeState(ENEMY_STATE_THROW);
                }
                return;
            }

            //grab with start animation and delay - play animation start and possible impacts.
            if (CurrentAttack.MultiHitDelay > 0f)
            {
                var animationID = CurrentAttack.AnimNormal.AnimStart;
                PlayAnimation(animationID, false, 1.0f);
                _forceReplicateAnimation = HasAuthority;
            }

        }

        /// <summary>
        /// Enter needs a grab target and resets the hit timer, count and duration before StartGrab.
        /// A multi-hit attack advances CurrentAttackStep and starts that attack. Otherwise the loop
        /// clip plays under an optional minimum duration. Update runs the multi-hit timer while a
        /// duration is set; otherwise the authoritative instance throws once the clip finishes.
        /// Leave releases the victim only for next states other than THROW and GRAB_ABORT, because
        /// those two handle the release themselves.
        /// </summary>
        protected virtual void StateGrab(FSM.StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case FSM.StateStep.Enter:
                    if (GrabTarget == null)
                    {
                        // Outside an FSM change, StopGrab with this reason switches to GRAB_ABORT.
                        StopGrab(StopGrabReason.AttackerDisappeared);
                        return;
                    }

                    _localTimer = 0f;
                    _grabHitCount = 0;
                    _grabHitDuration = 0f;

                    StartGrab();
                    MeleeAttackStats multiHitAttackStats = GetGrabMultiHit();
                    if (multiHitAttackStats != null)
                    {
                        CurrentAttackStep++;
                        StartGrabMultiHitAttack(multiHitAttackStats);
                    }
                    else
                    {
                        if (CurrentAttack is EnemyAttackStats enemyAttack)
                        {
                            // _grabHitDuration is still 0 here, so it becomes MinimumGrabDuration
                            // when that is positive. A minimum of 1.5 makes Update run
                            // UpdateGrabMultiHitAttack on a 1.5 s timer; a minimum of 0 leaves it
                            // at 0, and Update throws once the loop clip finishes.
                            _grabHitDuration = Math.Max(_grabHitDuration, enemyAttack.MinimumGrabDuration);
                        }
                        PlayAnimation(CurrentAttack.AnimNormal.AnimLoop);
                    }

                    // In a prologue stage, when the local host player is a GamePlayerInfo, the
                    // hero at index 1 is enabled, so Heroes must hold at least two entries there.
                    if (GameInfo.Singleton.CurrentStageData is StageData {IsPrologue: true} &&
                        PlayerManager.Singleton.LocalHostPlayer is GamePlayerInfo player)
                    {
                        player.Heroes[1].Disabled = false;
                    }
                    break;
                case FSM.StateStep.Update:
                {
                    if (GrabTarget == null)
                    {
                        StopGrab(StopGrabReason.AttackerDisappeared);
                        return;
                    }

                    // In a prologue stage, while the grabbed target is the active player object,
                    // the grab is held: no timer advances and no throw starts. The direct cast
                    // requires the grab target to be a Player in prologue stages.
                    if (GameInfo.Singleton.CurrentStageData is StageData { IsPrologue: true } &&
                        GrabTarget != null && ((Player) GrabTarget).IsActivePlayerObject)
                    {
                        return;
                    }

                    GetGrabMultiHit();
                    if (_grabHitDuration > 0f)
                    {
                        UpdateGrabMultiHitAttack(deltaTime);
                    }
                    else if (Animator.Finished && HasAuthority)
                    {
                        _fsm.ChangeState(ENEMY_STATE_THROW);
                    }
                }
                    break;
                case FSM.StateStep.Leave:
                    if (_fsm.NextState != ENEMY_STATE_THROW && _fsm.NextState != ENEMY_STATE_GRAB_ABORT)
                    {
                        StopGrab(StopGrabReason.AttackerInterrupted);
                    }
                    break;
            }
        }

        /// <summary>
        /// Enter plays the current attack's recovery clip, or the idle clip when there is none, and
        /// plays nothing when CurrentAttack is null. Once the clip finishes, the authoritative
        /// instance clears the interrupted flag, moves the attack step to the last entry and calls
        /// FinishAttack. Leave stops the attack and clears the IsInGrabAbort flag that StopGrab
        /// set.
        /// </summary>
        protected virtual void StateGrabAbort(FSM.StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case FSM.StateStep.Enter:
                    if (CurrentAttack != null)
                    {
                        if (!String.IsNullOrEmpty(CurrentAttack.AnimNormal.AnimRecovery))
                        {
                            PlayAnimation(CurrentAttack.AnimNormal.AnimRecovery);
                        }
                        else
                        {
                            PlayAnimation(IdleAnimName);
                        }
                    }
                    break;
                case FSM.StateStep.Update:
                    if (Animator.Finished && HasAuthority)
                    {
                        _wasStateInterrupted = false;
                        if (CurrentEnemyAttack != null)
                        {
                            //skip the last attack
                            CurrentAttackStep = (byte)(CurrentEnemyAttack.AttackList.Count - 1);
                        }
                        FinishAttack();
                    }
                    break;
                case FSM.StateStep.Leave:
                    StopAttack();
                    IsInGrabAbort = false;
             
                    break;
            }
        }

        /// <summary>
        /// Clears the victim's vertical flip. For any reason other than AttackerInterrupted, and
        /// only when the FSM is not already changing state, it marks the grab abort and switches to
        /// GRAB_ABORT. In every case it then resets motion to plain gravity, even for flying
        /// enemies, before the base release runs.
        /// </summary>
        public override void StopGrab(StopGrabReason reason)
        {
            if (GrabTarget != null)
            {
                GrabTarget.Animator.VerticalFlipped = false;
            }

            //play some regrip animation before putting victim down (if !interruped || Timeover)
            if (reason != StopGrabReason.AttackerInterrupted && !_fsm.IsChanging)
            {
                IsInGrabAbort = true;
                _fsm.ChangeState(ENEMY_STATE_GRAB_ABORT);
            }

            BodyComponent.Displacement.Speed = Vector3.Zero;
            BodyComponent.Displacement.Acceleration = new Vector3(0, 0, GravityAcceleration);
            BodyComponent.Displacement.MaxSpeed = new Vector3(0, 0, GravityMaxSpeed);

            base.StopGrab(reason);
        }

        /// <summary>
        /// Enter needs both a grab target and a throw attack; if either is missing, the grab ends
        /// as interrupted, which doesn't switch to GRAB_ABORT. The victim is thrown along
        /// HorizontalValue, using the knockdown impulses from the attack's knockdown type and a
        /// damage depth taken from the victim's vulnerability box. Update finishes the attack on
        /// the authoritative instance once the clip ends. Leave releases a victim that is still
        /// held, drops armor and stops the attack.
        /// </summary>
        protected virtual void StateThrow(FSM.StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case FSM.StateStep.Enter:
                    if (GrabTarget == null)
                    {
                        StopGrab(StopGrabReason.AttackerInterrupted);
                        return;
                    }

                    MeleeAttackStats grabThrowAttack = GetThrowAttack();
                    if (grabThrowAttack == null)
                    {
                        StopGrab(StopGrabReason.AttackerInterrupted);
                        return;
                    }

                    int attackDirection = HorizontalValue;

                    var knockdownType = grabThrowAttack.KnockdownType.GetknockdownType();
                    var damageInfo = grabThrowAttack.GenerateDamageInfo(this);

                    Vector3 destination = GetGrabVictimPosition();
                    damageInfo.Depth = GrabTarget.Get3DVulnerabilityBoxDepth();

                    GrabTarget.StartThrown(this, destination, attackDirection, knockdownType.KnockdownHorizontalImpulse,
                        knockdownType.KnockdownVerticalImpulse, Vector2.One, new Impulse(0f, 0f), damageInfo);

                    // The message carries the thrown target, the horizontal direction, the enemy's
                    // position moved 0.1 down on Y, and the throw attack.
                    SendMessage(this, CHARACTER_MESSAGE_THROWN, new CharacterThrownExtraInfo(GrabTarget,
                        new Vector2(attackDirection, 0.0f), Position.WithY(Position.Y - 0.1f), grabThrowAttack));

                    PlayAnimation(grabThrowAttack.AnimNormal.AnimStart);

                    // The enemy has armor only for the length of the throw; Leave turns it off.
                    HasArmor = true;
                    CurrentAttack = grabThrowAttack;
                    // The throw counts as its own attack step, following the multi-hit step added
                    // in StateGrab.
                    CurrentAttackStep++;
                    break;
                case FSM.StateStep.Update:
                    if (HasAuthority && Animator.Finished)
                    {
                        _wasStateInterrupted = false;
                        FinishAttack();
                    }
                    break;
                case FSM.StateStep.Leave:
                    if (GrabTarget != null)
                    {
                        StopGrab(StopGrabReason.AttackerInterrupted);
                    }

                    HasArmor = false;
                    StopAttack();
                    break;
            }
        }

        /// <summary>
        /// Enter applies gravity, plays the down clip and loads _localTimer with GetUpDelay. Update
        /// counts that down, and at zero plays GetUpAnim, or calls FinishHurt when that clip isn't
        /// valid. After that it calls FinishHurt once the get-up clip finishes. With a delay of 0.8
        /// at 0.016 s per frame, the get-up starts after about 50 frames.
        /// </summary>
        protected virtual void StateGetUp(FSM.StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case FSM.StateStep.Enter:
                    BodyComponent.Displacement.Speed = Vector3.Zero;
                    BodyComponent.Displacement.Acceleration = new Vector3(0f, 0f, GravityAcceleration);
                    BodyComponent.Displacement.MaxSpeed = new Vector3(0f, 0f, GravityMaxSpeed);

                    PlayAnimation(DownAnim);
                    _localTimer = GetUpDelay;
                    break;
                case FSM.StateStep.Update:
                    if (_localTimer > 0f)
                    {
                        _localTimer -= deltaTime;
                        if (_localTimer <= 0f)
                        {
                            if (GetUpAnim.IsValid)
                            {
                                PlayAnimation(GetUpAnim);
                            }
                            else
                            {
                                FinishHurt();
                            }
                        }
                    }
                    else if (Animator.Finished || GetUpDelay <= 0f)
                    {
                        FinishHurt();
                    }
                    break;
                case FSM.StateStep.Leave:
                    // Each time the state is left, a new random delay is drawn from
                    // FlyingRecoverDelay.
                    _flyingRecoverDelayTimer = FlyingRecoverDelay.GetRandomFloat();
                    break;
            }
        }

        /// <summary>
        /// Covers this enemy as the one being held. Enter stops it, plays the held clip, starts the
        /// GrabReactionDuration countdown, makes it unhurtable, removes burning and makes it follow
        /// the grabber. Update releases it to MOVE on the authoritative instance. Leave notifies an
        /// active grabber and restores CanBeHurt.
        /// </summary>
        protected virtual void StateGrabReaction(FSM.StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case FSM.StateStep.Enter:
                    BodyComponent.Displacement.ResetSpeed();
                    PlayAnimation(HeldAnim);
                    _localTimer = GrabReactionDuration;
                    _wasStateInterrupted = true; //stops grab instigator from reaching recover state
                    _followGrabInstigator = true;
                    CanBeHurt = false;
                    StatusEffectList.RemoveStatusEffect(StatusEffectType.Burning);
                    break;
                case FSM.StateStep.Update:
                {
                    UpdateGrabReaction(deltaTime);
                    _localTimer -= deltaTime;

                    const bool willAttack = false;
                    // Release needs the grabber to allow interruption, or no grabber at all, and
                    // then either an expired timer or a missing or inactive grabber. With a 0.2 s
                    // remainder and an interruptible grabber it waits; at -0.01 it releases. A
                    // grabber that can't be interrupted keeps the enemy held even after it turns
                    // inactive.
                    if (HasAuthority && ((GrabInstigator != null && GrabInstigator.CanGrabBeInterupted) || GrabInstigator == null)
                        && (_localTimer <= 0f || GrabInstigator == null || !GrabInstigator.Active))
                    {
                        _wasStateInterrupted = false;
                        SendMessage(this, CHARACTER_MESSAGE_GRABBING, new IntNetworkMessageExtraInfo(willAttack ? 1 : 0), true);
                        if (willAttack)
                        {
                            _fsm.ChangeState(ENEMY_STATE_GRAB);
                        }

                        else
                        {
                            _fsm.ChangeState(ENEMY_STATE_MOVE);
                        }
                    }
                }
                    break;

                case FSM.StateStep.Leave:
                {
                    // The grabber is told only while it is still active. The reason is
                    // VictimNormalReaction when the next state is STAGGER and VictimInterrupted
                    // otherwise.
                    if (GrabInstigator != null && GrabInstigator.Active)
                    {
                        if (_fsm.NextState == ENEMY_STATE_STAGGER)
                        {
                            StopGrabReaction(StopGrabReason.VictimNormalReaction);
                        }
                        else
                        {
                            StopGrabReaction(StopGrabReason.VictimInterrupted);
                        }
                    }
                    CanBeHurt = true;
                    StopShake();
                }
                    break;
            }
        }

        /// <summary>
        /// Plays the push-away clip. When the last grabber is a Player, it clears that player's
        /// speed and pushes it along this enemy's facing, Vector3.UnitX times HorizontalValue, with
        /// StrongGrabReactionPushbackImpulse. The enemy's own motion is reset to gravity, and it
        /// returns to MOVE when the clip finishes.
        /// </summary>
        protected virtual void StateGrabReactionPushAway(FSM.StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case FSM.StateStep.Enter:
                        PlayAnimation(GrabReactionPushAwayAnim);

                        if (LastGrabInstigator != null)
                        {
                            if (LastGrabInstigator is Player p)
                            {
                                p.BodyComponent.Displacement.ResetSpeed();
                                p.InitializePushback(GameSettings.Singleton.StrongGrabReactionPushbackImpulse, Vector3.UnitX * HorizontalValue);
                                p.ApplyPushback(this);
                            }
                        }

                        BodyComponent.Displacement.Speed = Vector3.Zero;
                        BodyComponent.Displacement.Acceleration = new Vector3(0f, 0f, GravityAcceleration);
                        BodyComponent.Displacement.MaxSpeed = new Vector3(0f, 0f, GravityMaxSpeed);

                    break;
                case FSM.StateStep.Update:
                    if (Animator.Finished)
                    {
                        _fsm.ChangeState(ENEMY_STATE_MOVE);
                    }
                    break;
            }
        }

        /// <summary>
        /// The enemy is defeated: the stage's challenges hear by whom and with which attack (IsEnemy: the hit that took its last HP), and the player
        /// whose hero (or the hero's projectile) defeated it counts it.
        /// </summary>
        protected void ReportDefeat()
        {
            // Takes the first non-null of the defeat, pending and current hit results; if all
            // three are null, the message carries a null attack.
            AttackResultEx lastHit = _defeatHitResult ?? _pendingHitReceivedResult ?? _currentHitReceivedResult;
            SendMessageAll(MessageType.IsEnemy, new ChallengeAttackMessageExtraInfo(this, LastAttacker, lastHit?.DamageInfoEx?.Attack));
            // A hit from a projectile is credited to the projectile's owner when that owner is a
            // Player.
            Player player = LastAttacker as Player ?? (LastAttacker as Projectile)?.Owner as Player;
            if (player?.PlayerInfo != null)
                player.PlayerInfo.EnemiesDefeated++;
        }

        /// <summary>
        /// Enter reports death and defeat only on the authoritative instance, so the count is
        /// raised once. Every instance runs the death setup, stops colliding with hostile
        /// characters, and removes horizontal motion while keeping any fall: a Z speed of 3 becomes
        /// 0, while -2 stays -2. Update blinks the enemy and despawns it when EnemyDespawnOnDeath
        /// is set. Leave ends the body attack and disarms the explosion.
        /// </summary>
        protected virtual void StateKO(FSM.StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case FSM.StateStep.Enter:

                    if (HasAuthority)
                    {
                        _wantsToReleaseCurrentSlot = true;
                        SendMessageAll(CHARACTER_MESSAGE_DEATH);
                        ReportDefeat();
                    }

                    Die(); 
                    if (DeactivateInWaveWhenDead)
                    {
                        IsActiveInWave = false;
                    }
                   
                    StartDeath();

                    //Play death sound effect
                    _deathFX = PlayDeathFX();
                   
                    DropPickup();
                    BodyComponent.CollisionMask &= ~CollisionFlag.HostileCharacter;
                    BodyComponent.Displacement.Acceleration = new Vector3(0f, 0f, BodyComponent.Displacement.Acceleration.Z);
                    BodyComponent.Displacement.Speed = new Vector3(0f, 0f, Math.Min(BodyComponent.Displacement.Speed.Z, 0f));
                    BodyComponent.Displacement.MaxSpeed = new Vector3(0f, 0f, Math.Min(BodyComponent.Displacement.MaxSpeed.Z, 0f));
                    BodyComponent.Displacement.OverrideDeceleration = null;
                    BodyComponent.Displacement.Factor = 1.0f;
                    EnableFallOffBottomIfKO();

                    // The explosion clip replaces the KO clip only when the explosion is armed and
                    // a clip is set.
                    if (_deathExplosionAttackArmed && !DeathExplosionAnimation.IsEmpty)
                    {
                        PlayAnimation(DeathExplosionAnimation);
                    }
                    else
                    {
                        PlayAnimation(KOAnim);
                    }

                    //call this now AND at a given frame of the KO animation
                    //=> create collision area on death
                    if (HasDamageAuthority &&
                        _deathExplosionAttackArmed &&
                        !DeathExplosionAttack.IsEmpty)
                    {
                        // Needs damage authority and an armed explosion. The instant check hits
                        // players within DeathExplosionDamageRadius of the enemy's position. The
                        // body-box path first stops any running body attack, then enables damage
                        // and starts the explosion as a multi-hit body attack.
                        if (DeathExplosionAttackUseInstantRadiusCheck)
                        {
                            ExplodeOnCharacters(this, _deathExplosionAttack, Position, DeathExplosionDamageRadius, AttackTargetType.Players);
                        }

                        if (DeathExplosionAttackUseBodyAttackBox)
                        {
                            CanDoDamage = true;
                            StopBodyAttack();
                            CurrentBodyAttackUseMulithitData = true;
                            StartBodyAttack(_deathExplosionAttack);
                        }
                    }

                    // _localTimer is reused here as the blink stopwatch.
                    _localTimer = 0f;
                    _hasStartedDeathBlink = false;
                    break;
                case FSM.StateStep.Update:
                    // Without EnemyDespawnOnDeath the enemy is never despawned. Otherwise blinking
                    // starts only after the KO clip finishes, and the clip is stopped once on that
                    // first blink frame.
                    if (!EnemyDespawnOnDeath || (!_hasStartedDeathBlink && !Animator.Finished))
                    {
                        return;
                    }

                    if (!_hasStartedDeathBlink)
                    {
                        StopAnimation();
                    }
                    _hasStartedDeathBlink = true;

                    // Visible while the timer modulo twice the interval is below the interval.
                    // With an interval of 0.1, the enemy is visible at 0.05, hidden at 0.15 and
                    // visible again at 0.25.
                    Visible = _localTimer % (GameSettings.Singleton.DeathBlinkInterval * 2) <
                              GameSettings.Singleton.DeathBlinkInterval;

                    _localTimer += deltaTime;
                    // An armed explosion skips the blink duration and hides the enemy on the first
                    // blink frame. Despawn then still waits each frame until an active death
                    // effect has finished.
                    if (_localTimer > GameSettings.Singleton.DeathBlinkDuration || _deathExplosionAttackArmed)
                    {
                        Visible = false;

                        if (_deathFX != null && _deathFX.Active)
                        {
                            return;
                        }

                        StopBodyAttack();
                        CanDoDamage = false;
                        this.Despawn();
                    }

                    break;
                case FSM.StateStep.Leave:
                    StopBodyAttack();

                    EndDeath();
                    _deathExplosionAttackArmed = false;


                    break;
            }
        }

        /// <summary>
        /// Enter applies gravity with KOFallImpulseZ as the starting Z speed, and a max speed of
        /// 1.2 times GravityMaxSpeed, so 10 becomes 12. It clears IsFlying so flying enemies also
        /// fall. FixedUpdate switches to KOState only when the enemy is moving down and has touched
        /// the playfield on Z.
        /// </summary>
        protected virtual void StateKOFalling(FSM.StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case FSM.StateStep.Enter:
                    BodyComponent.Displacement.Acceleration = new Vector3(0f, 0f, GravityAcceleration);
                    BodyComponent.Displacement.Speed = new Vector3(0f, 0f, KOFallImpulseZ);
                    BodyComponent.Displacement.MaxSpeed = new Vector3(0f, 0f, GravityMaxSpeed*1.2f);
                    IsFlying = false;
                    PlayAnimation(KnockdownAscendingAnim);
                    break;
                case FSM.StateStep.FixedUpdate:
                    if (BodyComponent.Displacement.Speed.Z < 0 && BodyComponent.HasCollidedWithPlayfieldOnZ)
                    {
                        _fsm.ChangeState(KOState);
                    }

                    break;
            }
        }
    }
}
