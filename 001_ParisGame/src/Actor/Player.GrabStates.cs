/*
 * Implements the player's grab, throw and attack states for its state machine. Each handler is
 * called with a StateStep: Initialization, Update, Destructor, and for the shared attack driver
 * also InterruptStateByInvulnerability. Ground and air grabs hold a target and then throw it, hand
 * off to a grab attack state, or fall back to an abort state that pushes the target away and
 * spawns a hit effect. Throw and air throw run a throw attack with the hero unhurtable, and on
 * exit restore that and may release the grab. BaseStateAttack drives every standard attack: it
 * starts the attack, checks each update for heavy attacks, combos, cancels, defense and sprinting,
 * and picks a movement state when the attack ends. The states hand work to each other through
 * shared fields such as _localTimer, GrabTarget, _grabAbortTarget and _throwWasPowerThrow, and
 * most transitions happen only where HasAuthority holds.
 */
using System;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Audio;
using Paris.Engine.Combat;
using Paris.Engine.Data;
using Paris.Engine.FSM;
using Paris.Engine.GameObject;
using Paris.Engine.Helper;
using Paris.Engine.Messaging;
using Paris.Engine.Networking;
using Paris.Engine.Physic;
using Paris.Engine.Utilities;
using Paris.Game.Attacks;
using Paris.Game.Combat;
using Paris.Game.Controller;
using Paris.Game.Damage;
using Paris.Game.Data;
using Paris.Game.System;
using Paris.Game.System.Attacks;

namespace Paris.Game.Actor
{
    public partial class Player : Character, IPlayer
    {
        #region Act_State_Grab
        public virtual void StateGrab(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Initialization:
                    StartGrab();
                    FlyingHelper.StopHorizontalMovement(this, CurrentWalkAcceleration);
                    PlayAnimation(CurrentCharacterInfo.GrabAnim.ID);
                    // On the ground, _localTimer counts up from zero for as long as the grab is
                    // held. It is compared with the enemy's GrabReactionDuration and with the team
                    // swap Delay.
                    _localTimer = 0;
                    break;
                case StateStep.Update:
                    Vector2 direction = GetDirection();
                    // Ties count as horizontal. For example, (0.5, 0.5) qualifies, while (0.3,
                    // 0.6) and (0, 1) do not.
                    bool hasMovedHorizontally = direction.X != 0 && Math.Abs(direction.X) >= Math.Abs(direction.Y);
                    // This runs on every copy, with or without authority, and only once a throw
                    // message has been stored and a target is held. The flip is done first so that
                    // the sync call sees the new facing.
                    if (hasMovedHorizontally && _lastThrowMessageData != null && GrabTarget != null)
                    {
                        this.HorizontalFlipped = direction.X < 0;
                        Phoenix phoenix = this as Phoenix;
                        // The test uses the squared length, so 400 means an offset longer than 20
                        // units. For example, (12, 16) gives exactly 400 and fails, while (15, 15)
                        // gives 450 and passes.
                        bool hasLargeVictimOffset = phoenix != null && phoenix.GetGrabVictimOffset().LengthSquared() > 400f;
                        GrabTarget.SyncThrowReactionMessage(this, _lastThrowMessageData, hasLargeVictimOffset);
                    }

                    _localTimer += deltaTime;

                    // Only the copy with authority decides the outcome of the grab. Other copies
                    // still run the facing sync, the timer, the special attack check and the
                    // fallback to Idle for an inactive target.
                    if (HasAuthority)
                    {
                        // If the target is lost, the grab is stopped as AttackerDisappeared and
                        // the abort state is entered. The break skips all throw and attack checks
                        // for this update.
                        if (GrabTarget == null)
                        {
                            StopGrab(StopGrabReason.AttackerDisappeared);
                            _fsm.ChangeState(GrabAbortState);
                            break;
                        }

                        if (GrabTarget != null && GrabTarget.Active)
                        {
                            Enemy enemy = GrabTarget as Enemy;
                            if (enemy != null)
                            {
                                // This flag is set only for a Boss whose CanDoGrabBreak is true.
                                // It is sent as 1 in the GrabReactionEnd extra info, and it ends
                                // this update early, so no throw or grab attack can start from
                                // here while such a boss is held.
                                bool grabbenOnBossUntilBreak = false;
                                Boss gBoss = enemy as Boss;
                                if (gBoss != null && gBoss.CanDoGrabBreak)
                                {
                                    grabbenOnBossUntilBreak = true;
                                }
                                // The timer keeps growing, so once it reaches GrabReactionDuration
                                // this branch runs again on every later update. If the target
                                // lacks authority, clearing it makes the next update take the
                                // null-target path above and enter the abort state.
                                if (_localTimer >= enemy.GrabReactionDuration)
                                {
                                    if (GrabTarget != null && !GrabTarget.HasAuthority)
                                    {
                                        SetGrabTarget(null);
                                    }
                                    else
                                    {
                                        bool grabbenOnBossUntilBreakCopyb = grabbenOnBossUntilBreak;
                                        SendMessage(GrabTarget, (byte)Messages.GrabReactionEnd, new IntNetworkMessageExtraInfo(grabbenOnBossUntilBreakCopyb ? 1 : 0));
                                    }
                                }
                                if (grabbenOnBossUntilBreak)
                                    break;
                            }
                        }

                        // The swap action applies only when this hero is not the active player
                        // object, swap settings exist, and the grab has lasted strictly longer
                        // than Delay. GrabFollowUpAction then picks a power throw, a throw, or by
                        // default the grab attack state.
                        bool activeSwapGrabAction = !IsActivePlayerObject && _currentTeamSwapSettings != null
                            && _localTimer > _currentTeamSwapSettings.Delay;
                        // The power throw branch is tested before the normal attack branch. A
                        // power press therefore wins when both inputs arrive in the same update.
                        if (ShouldPowerAttack() ||
                            ((activeSwapGrabAction) &&
                                (_currentTeamSwapSettings.GrabFollowUpAction == SwapActionSettings.GrabAction.PowerThrow)))
                        {
                            // If PowerThrowAttack is empty, the code falls back to ThrowAttack.
                            // hasPowerThrowData is still passed to DoThrow so that it knows which
                            // attack it was given.
                            bool isHeavyThrowSetIfAvailable = true;
                            bool hasPowerThrowData = !CurrentCharacterInfo.PowerThrowAttack.IsEmpty;
                            if (!hasPowerThrowData)
                            {
                                isHeavyThrowSetIfAvailable = false;
                            }
                            AttackStats powerThrow = isHeavyThrowSetIfAvailable ? CurrentCharacterInfo.PowerThrowAttack.GetAttack() : CurrentCharacterInfo.ThrowAttack.GetAttack();
                            DoThrow(powerThrow,hasPowerThrowData,false);
                            break;
                        }
                        else if (ShouldAttack() || (activeSwapGrabAction))
                        {
                            // A swap whose follow-up is neither Throw nor PowerThrow ends up here
                            // in GrabAttackState, just like a plain press when GrabAttackState is
                            // not Throw.
                            if (GrabAttackState == PlayerState.Throw
                                || ((activeSwapGrabAction)
                                    && (_currentTeamSwapSettings.GrabFollowUpAction == SwapActionSettings.GrabAction.Throw)))
                            {
                                AttackStats throwAttack = CurrentCharacterInfo.ThrowAttack.GetAttack();
                                DoThrow(throwAttack,false,false);
                            }
                            else
                            {
                                _fsm.ChangeState((byte)GrabAttackState);
                            }
                            break;
                        }
                    }

                    // The special attack check runs even without authority, and it comes before
                    // the check for an inactive target.
                    if (CheckSpecialAttack(false)) break;
                    if (GrabTarget != null && !(GrabTarget.Active))
                    {
                        _fsm.ChangeState((byte)PlayerState.Idle);
                    }
                    break;
                // StopGrab runs only when ShouldStopGrabInDestructor is true. The back buffers are
                // always cleared, so inputs buffered during the grab are not carried into the next
                // state.
                case StateStep.Destructor:
                    if(ShouldStopGrabInDestructor)
                    {
                        StopGrab(StopGrabReason.AttackerInterrupted);
                    }
                    ClearBackBuffers();
                    break;
            }
        }
        #endregion

        #region Act_State_GrabAbort
        /// <summary>
        /// Entered when a ground grab fails or its target disappears. Speed is reset and gravity is
        /// applied on Z.
        /// </summary>
        public virtual void StateGrabAbort(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Initialization:
                    PlayAnimation(CurrentCharacterInfo.GrabAbortAnim.ID);
                    BodyComponent.Displacement.ResetSpeed();
                    BodyComponent.Displacement.Acceleration = BodyComponent.Displacement.Acceleration.WithZ(GravityAcceleration);
                    BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.Acceleration.WithZ(GravityMaxSpeed);

                    // The box is the first vulnerability box of the grab animation's first frame,
                    // transformed into world space. It is then shrunk to a 1x1 point at the box's
                    // vertical middle: the left edge when flipped, the right edge otherwise. For
                    // example, X=100, Y=40, W=30, H=60 gives (130, 70) unflipped and (100, 70)
                    // flipped.
                    Rectangle overlap = Animator.TransformBox(Animator.AnimationData.Animations[CurrentCharacterInfo.GrabAnim.GetAnimID()].
                    Frames[0].VulnerabilityBoxes[0].Box);
                    overlap = HorizontalFlipped
                        ? new Rectangle(overlap.X, overlap.Y + overlap.Height / 2, 1, 1)
                        : new Rectangle(overlap.X + overlap.Width, overlap.Y + overlap.Height / 2, 1, 1);
                    // Normal points along X in the facing direction given by HorizontalValue, and
                    // it sets the pushback direction. The hit effect below spawns even when
                    // _grabAbortTarget is null.
                    AttackResultEx ar = new AttackResultEx(_grabAbortTarget, null)
                    {
                        Victim = _grabAbortTarget,
                        Result = AttackResultEx.HitResult.Normal,
                        Overlap = overlap,
                        Normal = Vector3.UnitX * HorizontalValue
                    };

                    // InitializePushback has to be called before ApplyPushback so that the impulse
                    // and direction are set when the pushback is applied.
                    if (_grabAbortTarget != null)
                    {
                        _grabAbortTarget.InitializePushback(GameSettings.Singleton.WeakGrabAbortPushbackImpulse, ar.Normal);
                        _grabAbortTarget.ApplyPushback(this);
                    }
                    ar.SpawnHitFX();
                    // This prepares the heavy attack check that Update runs through
                    // CheckHeavyAttack once the animation finishes.
                    SetupCheckHeavyAttack();
                    break;   
                case StateStep.Update:
                    // Sprint is tracked on every update, even while the abort animation plays.
                    // After the animation finishes, the order is: heavy attack, then sprint, then
                    // the movement state.
                    Sprint.Start(Controller);
                    var hasDirection = GetDirection() != Vector2.Zero;
                    Sprint.Update(deltaTime, hasDirection);

                    if (!Animator.Finished)
                        break;
                    if (CheckHeavyAttack(deltaTime, false)) break;
                    if (DoSprintCheck(hasDirection)) break;
                    SelectMovementState(deltaTime, true);
                    break;
                case StateStep.Destructor:
                    // Clears the abort target and stops replicating it, so a later abort state
                    // does not push a stale target.
                    _grabAbortTarget = null;
                    ReplicationPlayer.ReplicateGrabAbortTarget = false;
                    break;
            }
        }
        #endregion

        #region Act_State_Throw
        /// <summary>
        /// The throw attack comes from GetThrowAttack and starts as not moving. The hero stays
        /// unhurtable until the Destructor restores CanBeHurt.
        /// </summary>
        public virtual void StateThrow(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Initialization:
                    StartAttack(GetThrowAttack().GetAttack<MeleeAttackStats>(), false);
                    CanBeHurt = false;
                    break;
                case StateStep.Update:
                    Sprint.Start(Controller);
                    var hasDirection = GetDirection() != Vector2.Zero;
                    Sprint.Update(deltaTime, hasDirection);
                    // Sprint is still updated while the animation plays. After it ends, only the
                    // copy with authority picks the next state.
                    if (!Animator.Finished)
                        break;
                    if (!HasAuthority) break;
                    if (CheckHeavyAttack(deltaTime, false)) break;
                    if (DoSprintCheck(hasDirection)) break;
                    SelectMovementState(deltaTime, true);
                    break;
                // If the target is still held when leaving, the grab is released as
                // AttackerInterrupted.
                case StateStep.Destructor:
                    CanBeHurt = true;
                    StopAttack();
                    if (GrabTarget != null)
                    {
                        StopGrab(StopGrabReason.AttackerInterrupted);
                    }
                    break;
            }
        }
        #endregion

        #region Act_State_AirGrab

        #region Act_State_AirGrabAntic
        /// <summary>
        /// Clears any previous target before a new air grab, and creates a fresh grab detection
        /// damage info for each attempt.
        /// </summary>
        public virtual void StateAirGrabAntic(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Initialization:
                    SetGrabTarget(null);
                    BodyComponent.Displacement.Acceleration =
                        BodyComponent.Displacement.Acceleration.WithZ(GravityAcceleration);
                    PlayAnimation(CurrentCharacterInfo.AirGrabAnticAnim.ID);
                    CurrentGrabDetectionDamageInfo = new DamageInfoEx(this) { IsUsedForGrabDetection = true }; // the grab detection, new for each grab
                    if (CurrentGrabDetectionDamageInfo != null)
                    {
                        CurrentGrabDetectionDamageInfo.RefreshAttack(false);
                    }
                    break;
                case StateStep.Update:
                    HandleMovement(0, true);

                    // The antic ends when its animation finishes or the hero lands. If a target is
                    // held by then, the copy with authority moves to AirGrab; otherwise it moves
                    // to AirGrabAbort.
                    if (Animator.Finished || IsOnGround)
                    {
                        if (HasAuthority)
                        {
                            if (GrabTarget != null)
                            {
                                _fsm.ChangeState((byte)PlayerState.AirGrab);
                            }
                            else
                            {
                                _fsm.ChangeState((byte)PlayerState.AirGrabAbort);
                            }
                        }
                    }
                    break;
            }
        }
        #endregion

        #region Act_StateAirGrab
        /// <summary>
        /// In the air, _localTimer counts down from AirGrabMinimumAnimationDuration rather than up.
        /// _throwWasPowerThrow is cleared so that a later AirThrow uses AirThrowAttack.
        /// </summary>
        public virtual void StateAirGrab(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Initialization:
                    StartGrab();
                    FlyingHelper.StopHorizontalMovement(this, CurrentWalkAcceleration);
                    BodyComponent.Displacement.Acceleration =
                        BodyComponent.Displacement.Acceleration.WithZ(GravityAcceleration);
                    BodyComponent.Displacement.MaxSpeed =
                        BodyComponent.Displacement.Acceleration.WithZ(GravityMaxSpeed);
                    PlayAnimation(CurrentCharacterInfo.AirGrabAnim.ID);
                    _localTimer = CurrentCharacterInfo.AirGrabMinimumAnimationDuration;
                    _throwWasPowerThrow = false;
                    break;
                case StateStep.Update:
                    Vector2 direction = GetDirection();
                    bool hasMovedHorizontally = direction.X != 0 && Math.Abs(direction.X) >= Math.Abs(direction.Y);
                    if (hasMovedHorizontally && _lastThrowMessageData != null && GrabTarget != null)
                    {
                        this.HorizontalFlipped = direction.X < 0;
                        Phoenix phoenix = this as Phoenix;
                        bool hasLargeVictimOffset = phoenix != null && phoenix.GetGrabVictimOffset().LengthSquared() > 400f;
                        GrabTarget.SyncThrowReactionMessage(this, _lastThrowMessageData, hasLargeVictimOffset);
                    }
                    // The throw waits until the timer is at or below zero and the hero is on the
                    // ground, or the character can throw while in air. For example, a 0.3 s
                    // minimum at 1/60 s per update takes 18 updates.
                    _localTimer -= deltaTime;
                    bool onGround = IsOnGround || CurrentCharacterInfo.CanAirThrowWhileInAir;
                    if (HasAuthority && _localTimer <= 0 && onGround)
                    {
                        if (GrabTarget == null)
                        {
                            StopGrab(StopGrabReason.AttackerDisappeared);
                            _fsm.ChangeState(GrabAbortState);
                            break;
                        }
                        else
                        {
                            if (GrabTarget != null && GrabTarget.Active)
                            {
                                Enemy enemy = GrabTarget as Enemy;
                                if (enemy != null)
                                {
                                    bool grabbenOnBossUntilBreak = false;
                                    Boss gBoss = enemy as Boss;
                                    if (gBoss != null && gBoss.CanDoGrabBreak)
                                    {
                                        grabbenOnBossUntilBreak = true;
                                    }
                                    // Elapsed time is the minimum duration minus the remaining
                                    // timer. For example, a 0.3 minimum with the timer at -0.2
                                    // gives 0.5 elapsed, which meets a 0.5 reaction duration.
                                    // Unlike the ground grab, this message is sent without
                                    // checking the target's authority.
                                    if ((CurrentCharacterInfo.AirGrabMinimumAnimationDuration - _localTimer) >= enemy.GrabReactionDuration)
                                    {
                                        bool grabbenOnBossUntilBreakCopyb = grabbenOnBossUntilBreak;
                                        SendMessage(GrabTarget, (byte)Messages.GrabReactionEnd, new IntNetworkMessageExtraInfo(grabbenOnBossUntilBreakCopyb ? 1 : 0));
                                    }
                                    if (grabbenOnBossUntilBreak)
                                        break;
                                }
                            }

                            // If the air throw attack is null, no throw happens. The state then
                            // falls through to the special attack and inactive-target checks and
                            // stays put.
                            AttackStats attackInfo = CurrentCharacterInfo.AirThrowAttack.GetAttack();
                            if (attackInfo != null)
                            {
                                // A neutral stick has X = 0, so in practice the hero turns only
                                // when the stick is mostly horizontal.
                                if (direction == Vector2.Zero || hasMovedHorizontally)
                                {
                                    if (direction.X != 0)
                                    {
                                        this.HorizontalFlipped = direction.X < 0;
                                    }
                                }
                                // The target is moved to the hero's position with Y lowered by 1.
                                // Its damage depth comes from its own first 3D vulnerability box.
                                GrabTarget.Position = Position.WithY(this.Position.Y - 1);
                                DamageInfoEx damageInfoEx = attackInfo.GenerateDamageInfo(this);
                                damageInfoEx.Depth = GrabTarget.Get3DVulnerabilityBoxDepth(0);

                                float directionI = 0f;
                                // A nonzero stick X is used as is, so a partial tilt such as 0.4
                                // passes 0.4 rather than 1. A neutral stick falls back to the
                                // facing value.
                                directionI = (direction.X == 0 ? this.HorizontalValue : direction.X); 

                                KnockdownType knockdownType = attackInfo.KnockdownType.GetknockdownType();
                                Assert.Throw(knockdownType != null,"Knockdown type unsupported.");
                                // The throw starts 0.1 below the hero's Y, using the horizontal
                                // and vertical impulses of the attack's knockdown type.
                                GrabTarget.StartThrown(this, Position.WithY(this.Position.Y - 0.1f), directionI, knockdownType.KnockdownHorizontalImpulse, knockdownType.KnockdownVerticalImpulse, Vector2.One, new Impulse(0f, 0f), damageInfoEx);

                                // The thrown message is sent to this hero itself, with the same
                                // direction, start point and attack as the throw.
                                SendMessage(this, (byte)Messages.CharacterThrown, new CharacterThrownExtraInfo(GrabTarget, new Vector2 (directionI,0), Position.WithY(this.Position.Y - 0.1f), attackInfo));

                                _fsm.ChangeState((byte)PlayerState.AirThrow);
                                break;
                            }
                        }
                    }

                    if (CheckSpecialAttack(false)) break;
                    if (GrabTarget != null && !(GrabTarget.Active))
                    {
                        // If the target becomes inactive, the hero goes to Idle on the ground or
                        // to Fall in the air.
                        _fsm.ChangeState(IsOnGround ? (byte)PlayerState.Idle : (byte)PlayerState.Fall);
                    }
                    break;
                case StateStep.Destructor:
                    // StopGrab runs only when ShouldStopAirGrabInDestructor is true. The back
                    // buffers are always cleared.
                    if (ShouldStopAirGrabInDestructor)
                    {
                        StopGrab(StopGrabReason.AttackerInterrupted);
                    }

                    ClearBackBuffers();
                    break;
            }
        }
        #endregion

        #region Act_State_AirGrabAbort     
        /// <summary>
        /// Mirrors the ground abort: it builds the same single-point hit at the grab box edge and
        /// applies the same weak pushback. It keeps the current speed, though, because it does not
        /// reset speed or change MaxSpeed.
        /// </summary>
        public virtual void StateAirGrabAbort(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Initialization:
                    PlayAnimation(CurrentCharacterInfo.AirGrabAbortAnim.ID);
                    BodyComponent.Displacement.Acceleration = BodyComponent.Displacement.Acceleration.WithZ(GravityAcceleration);

                    Rectangle overlap = Animator.TransformBox(Animator.AnimationData.Animations[CurrentCharacterInfo.GrabAnim.GetAnimID()].
                        Frames[0].VulnerabilityBoxes[0].Box);
                    overlap = HorizontalFlipped
                        ? new Rectangle(overlap.X, overlap.Y + overlap.Height / 2, 1, 1)
                        : new Rectangle(overlap.X + overlap.Width, overlap.Y + overlap.Height / 2, 1, 1);
                    AttackResultEx ar = new AttackResultEx(_grabAbortTarget, null)
                    {
                        Victim = _grabAbortTarget,
                        Result = AttackResultEx.HitResult.Normal,
                        Overlap = overlap,
                        Normal = Vector3.UnitX * HorizontalValue
                    };

                    if (_grabAbortTarget != null)
                    {
                        _grabAbortTarget.InitializePushback(GameSettings.Singleton.WeakGrabAbortPushbackImpulse, ar.Normal);
                        _grabAbortTarget.ApplyPushback(this);
                    }
                    ar.SpawnHitFX();
                    SetupCheckHeavyAttack();
                    break;
                case StateStep.Update:
                    // The Land state is entered on ground contact even if the abort animation has
                    // not finished. Once the animation has finished, CheckIdleInputs runs first on
                    // every update.
                    HandleMovement(0, true);

                    if (Animator.Finished)
                        CheckIdleInputs(deltaTime, true);
                    if (!IsOnGround) break;

                    _fsm.ChangeState((byte)PlayerState.Land);
                    break;
                case StateStep.Destructor:
                    _grabAbortTarget = null;
                    ReplicationPlayer.ReplicateGrabAbortTarget = false;
                    break;
            }
        }
        #endregion

        #region Act_State_AirThrow
        public virtual void StateAirThrow(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Initialization:
                    // _throwWasPowerThrow picks PowerThrowAttack; otherwise AirThrowAttack is
                    // used.
                    MeleeAttackStats attackInfo = _throwWasPowerThrow ?
                        CurrentCharacterInfo.PowerThrowAttack.GetAttack<MeleeAttackStats>() :
                        CurrentCharacterInfo.AirThrowAttack.GetAttack<MeleeAttackStats>();
                    StartAttack(attackInfo, false);
                    CanBeHurt = false;

                    // ground impact handling for dive kick
                    if (CurrentCharacterInfo.HasAirThrowGroundImpact && CurrentAttack != null)
                    {
                        ClearGroundImpactTargets();
                        ApplyGroundImpact(GameSettings.Singleton.DiveKickGroundImpactReach, GameSettings.Singleton.DiveKickGroundImpactFreeze);
                    }
                    break;
                // The throw is undone and the grab released only when the target has authority.
                // Otherwise GrabTarget stays held past this state.
                case StateStep.Destructor:
                    CanBeHurt = true;
                    if (GrabTarget != null && GrabTarget.HasAuthority)
                    {
                        GrabTarget.StopThrown();
                        GrabTarget.VerticalFlipped = false;
                        StopGrab(StopGrabReason.VictimNormalReaction);
                    }
                    break;
            }

            // Runs for every step, after this state's own handling, with all parameters at their
            // defaults.
            BaseStateAttack(stateStep, deltaTime);
        }
        #endregion

        #endregion

        #region Act_State_BaseAttack
        /// <param name="triggerLoopHit">False when the state drives UpdateAttack (the attack's loop and its end) itself.</param>
        /// <param name="doManualHover">True when the state moves the hero itself: the stick movement is not applied over it.</param>
        /// <param name="allowMovementInput">False to ignore the stick during the attack.</param>
        /// <param name="resetHorSpeed">True to stop the hero's horizontal movement when the attack state ends.</param>
        /// <param name="consumeWhenFirstFramePressed">True to use up the attack presses buffered when the attack starts, so they start no follow-up.</param>
        /// <param name="checkMove">False to start the attack as not moving, whatever the stick says.</param>
        /// <param name="gravity">True to put the hero under gravity when the attack starts.</param>
        /// <param name="checkEnd">False when the state leaves the attack itself: the end of the attack changes no state here.</param>
        public void BaseStateAttack(StateStep stateStep, float deltaTime, bool attackInterruptable = true, bool? forceMoving = null, bool changeMaxSpeed = true, bool triggerLoopHit = true, bool doManualHover = false, bool allowMovementInput = true, bool resetHorSpeed = false, bool consumeWhenFirstFramePressed = false, bool checkMove = true, bool gravity = false, bool checkEnd = true)
        {
            // Blocked input zeroes direction. move uses forceMoving when it is given, and the
            // stick otherwise; checkMove set to false overrides both.
            Vector2 direction = GetDirection();
            if (!allowMovementInput)
                direction = Vector2.Zero;

            bool move = (forceMoving ?? (direction != Vector2.Zero));
            if (!checkMove)
                move = false;

            switch (stateStep)
            {
                case StateStep.Initialization:
                    // CurrentAttack must already be set by the calling state, as StateAttack does
                    // before it falls through to here.
                    StartAttack(CurrentAttack, move);
                    if (gravity)
                    {
                        BodyComponent.Displacement.Acceleration = BodyComponent.Displacement.Acceleration.WithZ(GravityAcceleration);
                        BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.MaxSpeed.WithZ(GravityMaxSpeed);
                    }
                    if (consumeWhenFirstFramePressed)
                    {
                        ClearBackBuffer(ActionBackBuffers.Attack);
                        ClearBackBuffer(ActionBackBuffers.RisingAttack);
                    }
                    SetupCheckHeavyAttack();

                    // Marks the damage info as a hero swap attack when one is in progress.
                    // _timeSinceLastAttack is reset only for attacks that are not swap attacks.
                    if (CurrentAttackDamageInfo != null)
                    {
                        CurrentAttackDamageInfo.WasHeroSwapAttack = _heroSwapAttacked;
                    }
                    if (!_heroSwapAttacked)
                    {
                        _timeSinceLastAttack = 0f;
                    }

                    // This reads the raw stick, not the masked direction. For example, facing
                    // right (1) with stick X 0.7 gives InitiallyMoving, while a neutral or
                    // backward stick gives InitiallyNotMoving.
                    _attackMovementState = Math.Sign(GetDirection().X) == HorizontalValue ? AttackMovementType.InitiallyMoving : AttackMovementType.InitiallyNotMoving;
                    break;
                case StateStep.Update:
                    // Heavy attacks are checked before anything else. A ground heavy attack is
                    // forced to full charge when the previous state was
                    // ReducedChargeGroundAttackStart. Aerial heavy attacks are refused after a
                    // double jump.
                    if (HasAuthority)
                    {
                        HandleMeleeDeflect();
                        bool isSpecialAttack = _fsm.IsInState(SpecialAttackState);
                        if (!IsInAerialAttack && CheckHeavyAttack(deltaTime, false, isSpecialAttack))
                        {
                            _forceHeavyAttackFullyCharged = _fsm.PreviousState == (byte)PlayerState.ReducedChargeGroundAttackStart;
                            break;
                        }
                        if (IsInAerialAttack && !_isDoubleJump && CheckHeavyAttack(deltaTime, true))
                        {
                            break;
                        }
                    }
                    // When triggerLoopHit is false, UpdateAttack is not called here, so only a
                    // running cutscene can end the attack.
                    bool isEnded = (triggerLoopHit && this.UpdateAttack(deltaTime)) || (_currentCutscene != null);
                    if (allowMovementInput && !doManualHover)
                    HandleMovement(deltaTime, false, changeMaxSpeed);

                    if (HasAuthority)
                    {
                        // get next player attack
                        PlayerAttackStats nextAttack = null;
                        // The next combo step exists only below the last index. For example, with
                        // 4 standard attacks, step 2 yields step 3 and step 3 yields null.
                        if (HasStandardAttack(CurrentPlayerAttack))
                        {
                            if (_currentAttackStep < GetStandardAttackCount() - 1)
                            {
                                nextAttack = GetStandardAttack(_currentAttackStep + 1);
                            }
                        }
                        
                        // The follow-up window needs a hit, and a null damage info counts as a
                        // hit. It is closed during PowerChargeMomentum unless
                        // CanInterruptSpecialAttackAfterHit is true. The phase must be WindDown or
                        // PriorityWindow.
                        bool priorityWindowForFollowUp = HasAuthority && !IsFrozen &&
                            ((CurrentAttackDamageInfo?.HasHit ?? true)
                             // if there is no attack then we are in power attack momentum
                            && ((!_fsm.IsInState((byte) PlayerState.PowerChargeMomentum)) || CanInterruptSpecialAttackAfterHit)
                            && (CurrentAttackPhase == AttackPhase.WindDown || CurrentAttackPhase == AttackPhase.PriorityWindow));

                        bool canAttackAgain = priorityWindowForFollowUp;
                        
                        bool combo = canAttackAgain && nextAttack != null;

                        // A hero swap is checked before every other follow-up and takes priority
                        // over them.
                        if (HasAuthority && !IsFrozen && (CheckHeroSwap())) break;
        
                        var playerAttackStats = (CurrentAttack as PlayerAttackStats);
                        
                        // While frozen, a jump-cancellable attack passes the frame time to the
                        // jump back buffer.
                        if (IsFrozen && IsBackBufferActive(ActionBackBuffers.Jump)
                            && playerAttackStats.IsJumpCancellable && !_isDoubleJump)
                        {
                            IncrementBackBuffer(ActionBackBuffers.Jump, deltaTime);
                        }

                        // A jump cancel needs the follow-up window, a jump-cancellable attack, no
                        // double jump, and a jump press.
                        if (canAttackAgain && playerAttackStats.IsJumpCancellable && !_isDoubleJump && ShouldJump())
                        {
                            _fsm.ChangeState((byte)PlayerState.JumpStart);
                            break;
                        }

                        // A hero that is not the active player object continues the combo without
                        // a press.
                        bool startAttack = combo && (ShouldAttack() || !IsActivePlayerObject);

                        // Once the attack has ended, a combo can still start on a press, or when a
                        // team swap target exists for a hero that is not active.
                        if (!startAttack && isEnded && combo)
                        {
                            bool activeSwapAction = !IsActivePlayerObject && TeamSwapTarget != null;
                            startAttack = ShouldAttack() || activeSwapAction;
                        }
                        
                        if (startAttack)
                        {
                            PlayerAttackStats attackInfo = nextAttack;
                            // The step advances only while it is below the last index, and then
                            // Attack is re-entered, which reads the new step. The break applies
                            // whether or not TryStartAttack succeeded.
                            if (TryStartAttack(attackInfo))
                            {
                                bool isLastAttack = _currentAttackStep < GetStandardAttackCount() - 1;
                                Assert.Throw(isLastAttack, "No attack state for next attack.");
                                if (isLastAttack)
                                {
                                    _currentAttackStep++;
                                    _fsm.ChangeState((byte)PlayerState.Attack);
                                }
                            }
                            break;
                        }

                        // During the hero swap cancel window, a power attack is allowed regardless
                        // of attack phase or hit.
                        if (_heroSwapCancelIntoPowerAttackWindow >= 0f && CheckPowerAttack(false)) break;

                        // On the ground, outside aerial attacks, a power attack is tried before a
                        // special attack, and both only within the follow-up window.
                        if (IsOnGround)
                        {
                            bool priorityWindowForPowerAttack = !IsInAerialAttack && 
                                ((CurrentAttackPhase == AttackPhase.PriorityWindow)
                                 || (CurrentAttackPhase == AttackPhase.WindDown));

                            bool doPowerAttack = canAttackAgain && ShouldPowerAttack();
                            if (priorityWindowForPowerAttack && doPowerAttack && CheckPowerAttack(false)) break;

                            bool doSpecialAttack = canAttackAgain && ShouldSpecialAttack();
                            if (priorityWindowForPowerAttack && doSpecialAttack && StartSpecial(false)) break;
                        }
                        
                        // Dodge, block and parry interrupts require the attack to be
                        // interruptible, authority, no freeze, and an attack that is not aerial.
                        bool enableIF = attackInterruptable && HasAuthority && !IsFrozen && !IsInAerialAttack;

                        if(IsFrozen && IsBackBufferActive(ActionBackBuffers.DodgeBlockParry))
                        {
                            IncrementBackBuffer(ActionBackBuffers.DodgeBlockParry, deltaTime);
                        }

                        // Characters whose defense is Dodge dodge along the current stick
                        // direction; all others enter Defend.
                        if (enableIF && ShouldDodgeBlockParry())
                        {
                            if (CurrentCharacterInfo.Defense == DefenseType.Dodge)
                            {
                                Vector2 dir = GetDirection();
                                DoDodgeOrRoundoff(dir);
                            }
                            else
                            {
                                _fsm.ChangeState((byte)PlayerState.Defend);
                            }
                            break;
                        }

                        // Trace: InitiallyNotMoving or FirstTimeNotMoving goes to FirstTimeMoving
                        // on a push, and then to Moving if the push is held. Releasing from
                        // FirstTimeMoving or Moving gives NotMoving, while releasing from
                        // InitiallyMoving gives FirstTimeNotMoving, which stays put.
                        move = direction != Vector2.Zero;
                        if (move)
                        {
                            if (_attackMovementState == AttackMovementType.InitiallyNotMoving || _attackMovementState == AttackMovementType.FirstTimeNotMoving)
                            {
                                _attackMovementState = AttackMovementType.FirstTimeMoving;
                            }
                            else if(_attackMovementState != AttackMovementType.InitiallyMoving)
                            {
                                _attackMovementState = AttackMovementType.Moving;
                            }

                        }
                        else
                        {
                            if (_attackMovementState == AttackMovementType.InitiallyMoving)
                            {
                                _attackMovementState = AttackMovementType.FirstTimeNotMoving;
                            }
                            else if (_attackMovementState != AttackMovementType.FirstTimeNotMoving && _attackMovementState != AttackMovementType.InitiallyNotMoving)
                            {
                                _attackMovementState = AttackMovementType.NotMoving;
                            }
                        }

                        // Sprint counts as moving in every state except NotMoving.
                        Sprint.Start(Controller);
                        Sprint.Update(deltaTime, !(_attackMovementState == AttackMovementType.NotMoving));
                        // A sprint check runs only in the settled Moving or NotMoving states,
                        // within the follow-up window. Its result does not end the update.
                        if (_attackMovementState == AttackMovementType.Moving)
                        { 
                            if((CurrentAttackPhase == AttackPhase.WindDown || CurrentAttackPhase == AttackPhase.PriorityWindow) && canAttackAgain)
                            {
                                DoSprintCheck(true);
                            }
                        }
                        else if(_attackMovementState == AttackMovementType.NotMoving)
                        {
                            if ((CurrentAttackPhase == AttackPhase.WindDown || CurrentAttackPhase == AttackPhase.PriorityWindow) && canAttackAgain)
                            {
                                DoSprintCheck(false);
                            }
                        }
                    }

                    // End handling needs checkEnd, a finished attack and authority. In the air the
                    // hero falls; otherwise a sprint is tried before a normal movement state is
                    // chosen.
                    if (!checkEnd) break;
                    if (!isEnded) break;
                    if (!HasAuthority) break;

                    if (!IsOnGround)
                    {
                        _fsm.ChangeState((byte)PlayerState.Fall);
                        break;
                    }
                    
                    if (DoSprintCheck(move)) break;

                    SelectMovementState(deltaTime, true);
                    break;
                // Called when invulnerability interrupts the state, so the hero does not drop off
                // a ledge while suspended.
                case StateStep.InterruptStateByInvulnerability:
                    // Prevent falling off platform while suspended in air
                    PreventPitFalloff();
                    break;
                case StateStep.Destructor:
                    // When resetHorSpeed is set, horizontal speed is zeroed. StopAttack is told
                    // whether the next state is an attack. The swap flag survives only into
                    // HeroSwapAttack.
                    if (resetHorSpeed)
                        BodyComponent.Displacement.Speed = BodyComponent.Displacement.Speed.WithX(0f);
                    StopAttack(IsNextStateAnAttackState);

                    // If entering another attack state with hero swap, don't reset
                    if (_fsm.NextState != (byte) PlayerState.HeroSwapAttack)
                    {
                        _heroSwapAttacked = false;
                    }
                    break;
            }
        }
        #endregion

        #region Act_State_Attack
        /// <summary>
        /// Plays the current standard combo step. Update checks for a power attack first, then
        /// defers to BaseStateAttack.
        /// </summary>
        public virtual void StateAttack(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Initialization:
                    CheckChangeDirection();
                    CurrentAttack = GetStandardAttack(_currentAttackStep);

                    // The finisher sound plays only on the last step. For example, with 4 attacks
                    // it plays on step 3.
                    if (_currentAttackStep == GetStandardAttackCount() - 1)
                    {
                        AudioManagerBase.Singleton.PlaySound(CurrentCharacterInfo.ComboFinisherSound);
                    }

                    _localTimer = 0.02f;
                    _wasStateInterrupted = true;
                    goto default;
                case StateStep.Update:
                    if (CheckPowerAttack(false)) break;
                    goto default;
                default:
                    BaseStateAttack(stateStep, deltaTime);
                    break;
            }
        }

        /// <summary>
        /// Plays the combo finisher, and lets a held power attack button switch heroes in the
        /// middle of the attack.
        /// </summary>
        public void StateAttackFinisher(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Initialization:
                    CheckChangeDirection();
                    CurrentAttack = GetStandardAttackFinisher();

                    // If the button is already held on entry, the timer starts at -100. It must
                    // then be released, which resets the timer to 0, before a new hold can switch
                    // heroes.
                    _localTimer = IsTriggered(Controller.PowerAttackAction) ? -100f : 0;
                    goto default;
                case StateStep.Update:
                    if (IsTriggered(Controller.PowerAttackAction))
                    {
                        // The switch happens once the hold exceeds 0.1 s, moving to the next hero
                        // index with wraparound. For example, with HeroLimit 3, index 2 goes to 0.
                        // The break skips BaseStateAttack for that update.
                        _localTimer += deltaTime;
                        if (_localTimer > 0.1f)
                        {
                            SwitchHero((PlayerInfo.CurrentHeroIndex + 1) % PlayerInfo.HeroLimit, true, Player.TeamHelp.TeamSwap);
                            _localTimer = 0;
                            break;
                        }
                    }
                    else
                    {
                        _localTimer = 0;
                    }
                    if (CheckPowerAttack(false)) break;
                    goto default;
                default:
                    BaseStateAttack(stateStep, deltaTime);
                    break;
            }
        }
        #endregion
    }
}
