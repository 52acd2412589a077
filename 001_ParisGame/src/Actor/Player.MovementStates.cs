/*
 * Runs the player's movement state machine handlers: cutscene hold, inactive, delayed activation,
 * idle, walk, sprint, jump, fall, land and grab anticipation. The state machine `_fsm` calls each
 * handler with `StateStep.OnEnter`, `OnUpdate` or `OnExit` plus the frame's `deltaTime`, and
 * handlers request transitions by passing a `PlayerState` cast to byte to `_fsm.ChangeState`. Each
 * `OnEnter` reconfigures the shared `BodyComponent.Displacement` (speed, acceleration, max speed
 * per axis, with Z carrying gravity), and later states inherit whatever components they leave
 * alone. The single `_localTimer` field is reused with a different meaning per state: a countdown
 * in cutscene and land, elapsed time in sprint and fall. Flags set in jump (`_isSprintJump`,
 * `_isSuperJump`, `_isDoubleJump`) carry into fall, which keeps them only when it follows a jump.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Paris.Engine;
using Paris.Engine.Context;
using Paris.Engine.Cutscenes;
using Paris.Engine.Damage;
using Paris.Engine.FSM;
using Paris.Engine.GameObject;
using Paris.Engine.Gameplay;
using Paris.Engine.Helper;
using Paris.Engine.Physic;
using Paris.Engine.Scene;
using Paris.Engine.Stages;
using Paris.Game.Attacks;
using Paris.Game.Controller;
using Paris.Game.Damage;
using Paris.Game.Data;
using Paris.Engine.Combat;
using Paris.Engine.Input;

namespace Paris.Game.Actor
{
    public partial class Player : Character, IPlayer
    {
        /// <summary>
        /// Holds the player under gravity while a cutscene runs and returns to Idle only after
        /// `_currentCutscene` has been null for about 0.1 s of updates. Hurt is disabled for the
        /// whole stay and restored on a real exit.
        /// </summary>
        public void StateCutscene(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.OnEnter:
                    // Only an instance without authority calls `DetectCutsceneLock`, and it does
                    // so before any body or collision setup.
                    if (!HasAuthority) { DetectCutsceneLock(); }

                    // Changing `BodyComponent.Enabled` is always followed here by invalidating
                    // both the game object and its rigid body in the active scene's collision
                    // manager. The same three steps repeat in `OnUpdate` and `OnExit`.
                    BodyComponent.Enabled = CutsceneCollisionsEnabled;
                    Scene2d.Active.CollisionManager.InvalidateGameObject(this);
                    Scene2d.Active.CollisionManager.InvalidateRigidBody(BodyComponent);
                    CanBeHurt = false;

                    // X and Y acceleration and max speed become zero, so only gravity acts.
                    // `Speed` jumps straight to the Z cap instead of ramping toward it.
                    BodyComponent.Displacement.Acceleration = GravityAcceleration * Vector3.UnitZ;
                    BodyComponent.Displacement.MaxSpeed = GravityMaxSpeed * Vector3.UnitZ;
                    BodyComponent.Displacement.Speed = BodyComponent.Displacement.MaxSpeed;

                    // Grace timer. `OnUpdate` keeps resetting it to 0.1 while a cutscene is set,
                    // so the countdown only runs once the cutscene is gone.
                    _localTimer = .1f;
                    PlayAnimation(IdleAnimName);
                    if (HasAuthority)
                    {
                        // Only the authoritative instance raises `ForceNetworkSync` on entry to
                        // this state.
                        ForceNetworkSync = true;
                    }
                    break;
                case StateStep.OnUpdate:
                    // Collisions are re-applied only when `CutsceneCollisionsEnabled` differs from
                    // the body, so the invalidation calls don't run every frame.
                    if (BodyComponent.Enabled != CutsceneCollisionsEnabled)
                    {
                        BodyComponent.Enabled = CutsceneCollisionsEnabled;
                        Scene2d.Active.CollisionManager.InvalidateGameObject(this);
                        Scene2d.Active.CollisionManager.InvalidateRigidBody(BodyComponent);
                    }

                    // Example: with `deltaTime` 0.016 after the cutscene clears, the timer goes
                    // 0.084, 0.068, ... 0.004, then about -0.012 on the seventh update, which
                    // triggers Idle.
                    if (_currentCutscene == null)
                    {
                        _localTimer -= deltaTime;
                        if (_localTimer <= 0)
                        {
                            _fsm.ChangeState((byte)PlayerState.Idle);
                        }
                    }
                    else
                    {
                        _localTimer = .1f;
                    }
                    break;
                case StateStep.OnExit:
                    // A `ChangeState` back into Cutscene itself has `NextState` equal to
                    // `CurrentState`, so the cleanup is skipped and the cutscene settings survive.
                    // Any real exit forces collisions back on and clears `_currentCutscene`.
                    if (_fsm.NextState != _fsm.CurrentState)
                    {
                        CutsceneCollisionsEnabled = true;
                        BodyComponent.Enabled = true;
                        Scene2d.Active.CollisionManager.InvalidateGameObject(this);
                        Scene2d.Active.CollisionManager.InvalidateRigidBody(BodyComponent);
                        _currentCutscene = null;
                        CanBeHurt = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// On entry, deactivates the game object only when player info exists and its current hero
        /// index is not this player's `PlayerIndex`. Update and exit do nothing, so only an outside
        /// `ChangeState` ends this state.
        /// </summary>
        public void StateInactive(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.OnEnter:
                    // When `_playerInfo` is null, the object stays active.
                    if (_playerInfo != null && _playerInfo.CurrentHeroIndex != PlayerIndex)
                    {
                        ((GameObject2d)this).Active = false;
                    }

                    break;
                case StateStep.OnUpdate:
                    break;
                case StateStep.OnExit:
                    break;
            }
        }

        /// <summary>
        /// Keeps the body's collisions off while `_delayActivationTimer`, set outside this handler,
        /// counts down. Once it goes below zero, switches to the stored `_nextState`.
        /// </summary>
        public void StateDelayActivation(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.OnEnter:
                    BodyComponent.Enabled = false;
                    Scene2d.Active.CollisionManager.InvalidateGameObject(this);
                    PlayAnimation(IdleAnimName);
                    break;
                case StateStep.OnUpdate:
                    _delayActivationTimer -= deltaTime;
                    // The test is strictly below zero, so a timer starting at 0 still needs one
                    // update with positive `deltaTime` before the switch.
                    if (_delayActivationTimer < 0)
                    {
                        _fsm.ChangeState((byte)_nextState);
                    }
                    break;
                case StateStep.OnExit:
                    // The exit restores collisions unconditionally, whichever state comes next.
                    BodyComponent.Enabled = true;
                    Scene2d.Active.CollisionManager.InvalidateGameObject(this);
                    break;
            }
        }

        /// <summary>
        /// On entry, picks a transition animation from the previous state (sprint stop, walk end,
        /// block end) and falls back to `StartIdle` when that animation is empty or the previous
        /// state is anything else.
        /// </summary>
        public virtual void StateIdle(StateStep stateStep, float deltaTime)
        {
            var body = BodyComponent;

            switch (stateStep)
            {
                case StateStep.OnEnter:
                    // Reversal handling runs before the animation choice, so a turn pending from
                    // Walk or Sprint is processed on entering Idle.
                    HandleMovementReversal();
                    if (_fsm.PreviousState == (byte)PlayerState.Sprint)
                    {
                        // Coming from Sprint, `Speed` is left as it was, unlike the fallback
                        // branch. X/Y acceleration is set to `SprintDeceleration` while X/Y max
                        // speed is zeroed below, and Z keeps gravity.
                        body.Displacement.Acceleration = new Vector3(GameSettings.Singleton.SprintDeceleration, GameSettings.Singleton.SprintDeceleration, GravityAcceleration);

                        if (!CurrentCharacterInfo.SprintStopAnimation.IsEmpty)
                        {
                            PlayAnimation(CurrentCharacterInfo.SprintStopAnimation.ID);
                        }
                        else
                        {
                            // `StartIdle` is called here only when no sprint-stop animation is
                            // set. Otherwise the stop animation plays, and `OnUpdate` swaps it for
                            // the idle animation once it finishes.
                            StartIdle();
                        }
                    }
                    else if (_fsm.PreviousState == (byte)PlayerState.Walk)
                    {
                        if (!CurrentCharacterInfo.WalkEndAnimation.IsEmpty)
                        {
                            PlayAnimation(CurrentCharacterInfo.WalkEndAnimation.ID);
                        }
                        else
                        {
                            StartIdle();
                        }
                    }
                    else if (_fsm.PreviousState == (byte)PlayerState.Block)
                    {
                        if (!CurrentCharacterInfo.BlockEndAnim.IsEmpty)
                        {
                            PlayAnimation(CurrentCharacterInfo.BlockEndAnim.ID);
                        }
                        else
                        {
                            StartIdle();
                        }
                    }
                    else
                    {
                        // Fallback for any other previous state. A grounded character is stopped
                        // dead with only gravity acting, while a flying one keeps its current
                        // speed and acceleration.
                        if (!IsFlying)
                        {
                            BodyComponent.Displacement.Speed = Vector3.Zero;
                            body.Displacement.Acceleration = new Vector3(0, 0, GravityAcceleration);
                        }
                        StartIdle();
                    }

                    // X/Y max speed is zeroed in every case. Z is capped by gravity on the ground,
                    // and a flying character keeps its existing Z cap.
                    if (!IsFlying)
                    {
                        body.Displacement.MaxSpeed = new Vector3(0, 0, GravityMaxSpeed);
                    }
                    else
                    {
                        body.Displacement.MaxSpeed = new Vector3(0, 0, body.Displacement.MaxSpeed.Z);
                    }
                    break;
                case StateStep.OnUpdate:
                    UpdateIdle();

                    // There is no return after this request, so the animation, KO and input checks
                    // below still run in the same update.
                    if (!IsActivePlayerObject)
                    {
                        _fsm.ChangeState((byte)PlayerState.Inactive);
                    }

                    // Only a finished "Idlewait" or sprint-stop animation is replaced by the idle
                    // loop here. Finished walk-end or block-end animations are not switched by
                    // this check.
                    if (Animator.Finished)
                    {
                        if (Animator.CurrentAnimationName == "Idlewait" || Animator.CurrentAnimationName == CurrentCharacterInfo.SprintStopAnimation.ID)
                        {
                            PlayAnimation(IdleAnimName);
                        }
                    }

                    Sprint.Update(deltaTime);
                    // KO wins over input. From Idle it kills the player, whereas Walk and Sprint
                    // send a KO'd player to Stun. Inputs are read only while `HasControl` is true.
                    if (IsKO)
                    {
                        Kill();
                    }
                    else if(HasControl)
                    {
                        CheckIdleInputs(deltaTime);
                    }                    
                    break;
                case StateStep.OnExit:
                    // `EndIdle` runs on every exit, including entries where `OnEnter` played a
                    // transition animation instead of calling `StartIdle`.
                    EndIdle();
                    break;
            }
        }

        /// <summary>
        /// Walking with per-frame input. After the walk animation upkeep, one prioritised else-if
        /// chain decides the next state, so at most one branch of the chain fires per update.
        /// </summary>
        public void StateWalk(StateStep stateStep, float deltaTime)
        {
            var body = BodyComponent;

            switch (stateStep)
            {
                case StateStep.OnEnter:
                    StartWalking();

                    // Only the Z components are set here. X/Y acceleration and max speed keep
                    // whatever the previous state or `StartWalking` left.
                    body.Displacement.Acceleration= body.Displacement.Acceleration.WithZ( GravityAcceleration);

                    if (!IsFlying) { body.Displacement.MaxSpeed= body.Displacement.MaxSpeed.WithZ( GravityMaxSpeed); }

                    HandleMovementReversal();
                    // Movement is applied once with zero delta on entry, so input direction takes
                    // effect before the first update.
                    HandleMovement(0f);

                    // Sprint detection starts on entering Walk and is fed each update with whether
                    // `HandleMovement` reported motion.
                    Sprint.Start(Controller);
                    break;
                case StateStep.OnUpdate:
                    {
                        UpdateWalking();
                        bool isMoving = HandleMovement(deltaTime);
                        Sprint.Update(deltaTime, isMoving);

                        Vector2 dir = GetDirection();

                        // The walk loop is forced only when not turning and neither the walk nor
                        // the walk-start animation is playing, so a running walk-start is not cut
                        // short by this line.
                        if (!IsTurningAround && Animator.CurrentAnimationName != CurrentCharacterInfo.WalkAnimation.ID && Animator.CurrentAnimationName != CurrentCharacterInfo.WalkStartAnimation.ID)
                        {
                            PlayAnimation(CurrentCharacterInfo.WalkAnimation.ID, true);
                        }

                        // Priority order: KO to Stun, then hero swap (which consumes the frame),
                        // then dodge/block, rise attack to Launch, `ShouldLaunch` to Stomp, jump,
                        // leaving the ground to Fall, standard attack, power, special, sprint,
                        // stopping, and finally heavy attack.
                        if (IsKO)
                        {
                            _fsm.ChangeState((byte)PlayerState.Stun);
                        }
                        else if (!CheckHeroSwap())
                        {
                            if (ShouldDodgeBlockParry())
                            {
                                // Dodge-type characters dodge or roll in the current stick
                                // direction. Every other defense type enters Block.
                                if (CurrentCharacterInfo.Defense == DefenseType.Dodge)
                                {
                                    DoDodgeOrRoundoff(dir);
                                }
                                else
                                {
                                    _fsm.ChangeState((byte)PlayerState.Block);
                                }
                            }
                            else if (ShouldRiseAttack())
                            {
                                _fsm.ChangeState((byte)PlayerState.Launch);
                            }
                            else if (ShouldLaunch())
                            {
                                _fsm.ChangeState((byte)PlayerState.Stomp);
                            }
                            else if (ShouldJump())
                            {
                                _fsm.ChangeState((byte)PlayerState.Jump);
                            }
                            else if (!IsOnGround)
                            {
                                _fsm.ChangeState((byte)PlayerState.Fall);
                            }
                            else if (ShouldAttack())
                            {
                                // The attack stats are looked up with the current
                                // `_currentAttackStep` before the step is reset to 0. The reset
                                // and the switch to `AttackStep1` happen only if `TryStartAttack`
                                // succeeds; otherwise the player keeps walking.
                                PlayerAttackStats attackStats = GetStandardAttack(_currentAttackStep);

                                if (TryStartAttack(attackStats))
                                {
                                    _currentAttackStep = 0;
                                    _fsm.ChangeState((byte)PlayerState.AttackStep1);
                                }
                            }
                            else if (CheckPowerAttack(false))
                            {
                            }
                            else if (CheckSpecialAttack(false))
                            {
                            }
                            else if(DoSprintCheck(true))
                            {

                            }else if (!isMoving)
                            {
                                // With no movement input, Walk persists until
                                // `DoSprintCheck(false)` succeeds or Sprint reports
                                // `HasFailedToTrigger`, and only the latter leads to Idle. Empty
                                // branches elsewhere in this chain mean a true result only ends
                                // the chain for this frame.
                                if (DoSprintCheck(false))
                                {

                                }
                                else if (Sprint.HasFailedToTrigger)
                                {
                                    _fsm.ChangeState((byte)PlayerState.Idle);
                                }
                            }
                            else if (ShouldHeavyAttack() && dir.LengthSquared() > 0)
                            {
                                // A heavy attack from Walk needs a non-zero direction. Facing is
                                // updated only when X is non-zero, so purely vertical input keeps
                                // the current facing.
                                if (TryStartAttack(_heavySwingAttack))
                                {
                                    if (dir.X != 0)
                                    {
                                        HorizontalFlipped = dir.X < 0;
                                    }
                                    _fsm.ChangeState((byte)PlayerState.AttackHeavy);
                                }
                            }
                        }
                    }
                    break;
                case StateStep.OnExit:

                    // A pending turn is completed by flipping facing, unless the next state is
                    // Idle. In that case `IsTurningAround` stays set and Idle's `OnEnter` calls
                    // `HandleMovementReversal` with it.
                    if (IsTurningAround && _fsm.NextState != (byte)PlayerState.Idle)
                    {
                        HorizontalFlipped = !HorizontalFlipped;
                        IsTurningAround = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs a locked-direction sprint along `Sprint.Dir`, optionally carrying a passive attack.
        /// `_localTimer` counts up the sprint time so minimum and maximum durations can end it.
        /// </summary>
        public void StateSprint(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.OnEnter:
                    // A configured passive attack starts with the sprint and is advanced in
                    // `OnUpdate`. `OnExit` winds it down through `BaseStateAttack`.
                    if (_sprintPassiveAttack != null)
                    {
                        StartAttack(_sprintPassiveAttack, false, HomingDataType.Normal);
                    }

                    // Example: with `CurrentRunSpeed` 300 and `Sprint.Dir` -1, X max speed becomes
                    // -300 and Y becomes 0 while Z is kept, and the character faces left. With
                    // `Dir` 0 the speed is zero and facing is left alone.
                    BodyComponent.Displacement.Acceleration = new Vector3(CurrentRunAcceleration, CurrentRunAcceleration, BodyComponent.Displacement.Acceleration.Z);
                    Vector2 speed = CurrentRunSpeed * Vector2.UnitX * Sprint.Dir;
                    BodyComponent.Displacement.MaxSpeed = new Vector3(speed, BodyComponent.Displacement.MaxSpeed.Z);

                    if (speed.X != 0)
                    {
                        HorizontalFlipped = speed.X < 0;
                    }

                    HandleMovementReversal();

                    StartRunning();
                    _localTimer = 0f;
                    break;
                case StateStep.OnUpdate:
                    {
                        // During a room exit, reaching a `ForceStop` step at the current index
                        // ends the sprint into Idle. The index is bounds-checked against the step
                        // list first.
                        if (IsDoingRoomExit && _roomExitStep < _currentRoomExit.RoomExitSteps.Count)
                        {
                            if (_currentRoomExit.RoomExitSteps[_roomExitStep].Action == RoomExit.ExitAction.ForceStop)
                            {
                                _fsm.ChangeState((byte)PlayerState.Idle);
                                break;
                            }
                        }

                        // Passive attack flow, on the authoritative side only. A special attack
                        // takes priority. A cancelable attack that has hit, is in recovery or
                        // channeling, on ground and not frozen can chain into the standard combo
                        // from step 0 when attack is pressed. Any other hit ends the sprint into
                        // Idle.
                        if (_sprintPassiveAttack != null)
                        {
                            if (CurrentAttackPhase != AttackPhase.None)
                            {
                                UpdateAttack(deltaTime, HomingDataType.Normal);

                                if (HasAuthority)
                                {
                                    // A missing damage info counts as no hit.
                                    bool hasHit = CurrentAttackDamageInfo?.HasHit ?? false;

                                    if (CheckSpecialAttack(false))
                                    {
                                        break;
                                    }

                                    bool cancelable = _sprintPassiveAttack.IsCancelable;

                                    bool canCancel = hasHit && HasAuthority && !IsFrozen && IsOnGround;
                                    bool canRecover = (CurrentAttackPhase == AttackPhase.Recovery || CurrentAttackPhase == AttackPhase.Channeling) && canCancel;
                                    bool shouldRecover = canRecover && ShouldAttack();

                                    // If a cancel is attempted but `TryStartAttack` fails, neither
                                    // branch changes state, and the sprint continues this frame
                                    // even though the attack has hit.
                                    if (cancelable && shouldRecover)
                                    {
                                        Vector2 dir = GetDirection();

                                        _currentAttackStep = 0;

                                        PlayerAttackStats attackStats = GetStandardAttack(_currentAttackStep);

                                        if (TryStartAttack(attackStats))
                                        {
                                            _fsm.ChangeState((byte)PlayerState.AttackStep1);
                                            break;
                                        }
                                    }
                                    else if (hasHit)
                                    {
                                        _fsm.ChangeState((byte)PlayerState.Idle);
                                        break;
                                    }
                                }
                            }
                        }

                        UpdateRunning();

                        _localTimer += deltaTime;

                        // With a run speed of 0, sprint detection is restarted and updated every
                        // frame from whether any direction is held.
                        if (CurrentRunSpeed == 0)
                        {
                            Sprint.Start(Controller);
                            bool isMoving = GetDirection() != Vector2.Zero;
                            Sprint.Update(deltaTime, isMoving);
                        }

                        // The order differs from Walk: jump and tackle are checked before
                        // dodge/block. `&&` short-circuits, so `TryStartAttack` runs only when
                        // attack is pressed. A failed tackle start falls through to the later
                        // checks.
                        if (IsKO)
                        {
                            _fsm.ChangeState((byte)PlayerState.Stun);
                        }
                        else if (!CheckHeroSwap())
                        {
                            if (ShouldRiseAttack())
                            {
                                _fsm.ChangeState((byte)PlayerState.Launch);
                            }
                            else if (ShouldLaunch())
                            {
                                _fsm.ChangeState((byte)PlayerState.Stomp);
                            }
                            else if (ShouldJump())
                            {
                                _fsm.ChangeState((byte)PlayerState.Jump);
                            }
                            else if (ShouldAttack() && TryStartAttack(GetTackleAttack()))
                            {
                                _fsm.ChangeState((byte)PlayerState.Tackle);
                            }
                            else if (ShouldDodgeBlockParry())
                            {
                                if (CurrentCharacterInfo.Defense == DefenseType.Dodge)
                                {
                                    Vector2 dir = GetDirection();

                                    DoDodgeOrRoundoff(dir);
                                }
                                else
                                {
                                    _fsm.ChangeState((byte)PlayerState.Block);
                                }
                            }
                            else if (CheckPowerAttack(false))
                            {
                            }
                            else if (CheckSpecialAttack(false))
                            {
                            }
                            else if (IsDoingRoomExit && ShouldJump())
                            {
                                _fsm.ChangeState((byte)PlayerState.Jump);
                            }
                            else if (!IsFrozen && !IsOnGround)
                            {
                                _fsm.ChangeState((byte)PlayerState.Fall);
                            }
                            else
                            {
                                // Only the authoritative side ends the sprint for hitting a camera
                                // or playfield edge on X, or for running past a positive maximum
                                // duration. A maximum of 0 or less means no time limit. Example:
                                // with a maximum of 1.5, the sprint stops on the first update
                                // where `_localTimer` reaches 1.5, unless the stage is switching
                                // scene or a room exit is in progress.
                                if (base.HasAuthority)
                                {
                                    if (BodyComponent.CameraCollision.X != 0 || BodyComponent.PlayfieldCollision.X != 0
                                        || (CurrentSprintMaximumDuration > 0 && _localTimer >= CurrentSprintMaximumDuration))
                                    {
                                        var stage = ContextManager.Singleton.CurrentContext as Stage;
                                        if (stage == null || !stage.IsSwitchingScene)
                                        {
                                            if (!IsDoingRoomExit)
                                            {
                                                _fsm.ChangeState((byte)PlayerState.Idle);
                                                break;
                                            }
                                        }
                                    }
                                }

                                Vector2 dir = GetDirection();

                                // Releasing the stick stops the sprint only once
                                // `CurrentSprintMinimumDuration` has elapsed, and only when the
                                // analog-flick sprint setting is off. The `break` keeps sprinting
                                // but skips the vertical steering below.
                                if (dir == Vector2.Zero && !SettingsSaveGame.StaticSprintOnAnalogFlick && HasAuthority)
                                {
                                    if (_localTimer >= CurrentSprintMinimumDuration)
                                    {
                                        _fsm.ChangeState((byte)PlayerState.Idle);
                                    }
                                    break;
                                }
                                else if (Math.Abs(dir.X) < Math.Abs(dir.Y) || (dir.X != 0 && Math.Sign(dir.X) != Sprint.Dir))
                                {
                                    if (!IsDoingRoomExit)
                                    {
                                        _fsm.ChangeState((byte)PlayerState.Walk);
                                        break;
                                    }
                                }

                                ParisMath.Clamp(dir.Y, -ParisMath.SqrtTwoOverTwo, ParisMath.SqrtTwoOverTwo);
                                // The vertical cap follows the stick's Y component. For example,
                                // dir.Y of 0.5 allows half of `SprintMaxVerticalSpeed`, with its
                                // sign, so the sprint can drift up or down.
                                BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.MaxSpeed.WithY( GameSettings.Singleton.SprintMaxVerticalSpeed * dir.Y);

                                if (IsFlying)
                                {
                                    FlyingHelper.UpdateFlyingMovementSpeeds(this, GameSettings.Singleton.JumpMoveAcceleration, dir.X != 0 || dir.Y != 0, deltaTime);
                                }
                            }
                        }
                    }
                    break;
                case StateStep.OnExit:
                    // Sprint detection is fully reset on exit, with direction, flick timer and
                    // internal state cleared, so the next Walk or Idle starts detection from
                    // scratch.
                    if (_sprintPassiveAttack != null)
                    {
                        BaseStateAttack(stateStep, deltaTime, true);
                    }

                    Sprint.Dir = 0;
                    Sprint.AnalogFlickTimer = 0;
                    Sprint.Reset();

                    EndRunning();
                    break;
            }
        }

        /// <summary>
        /// Starts a jump with an impulse that depends on whether it came from Sprint. `OnUpdate`
        /// then handles the double-tap extra jump, the apex animation, sprint-jump momentum and the
        /// exits to Fall, Land, flight or aerial attacks.
        /// </summary>
        public virtual void StateJump(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.OnEnter:
                    _jumpStartZ = Position.Z;

                    ClearBackBuffer(ActionBackBuffers.Jump);

                    PlayAnimation(JumpUpAnim.ID);
                    HandleMovement(0f);

                    // A sprint jump is a jump entered from Sprint, and it is also the super jump.
                    // A double jump needs `CanDoubleJump` plus re-entry from Jump, from Fall or
                    // after an aerial attack.
                    _isSprintJump = _fsm.PreviousState == (byte)PlayerState.Sprint;
                    _isDoubleJump = CurrentCharacterInfo.CanDoubleJump
                        && (_fsm.PreviousState == (byte)PlayerState.Jump || _fsm.PreviousState == (byte)PlayerState.Fall || WasInAerialAttack);
                    _isSuperJump = _isSprintJump;

                    Vector2 dir = GetDirection();
                    // A sprint jump ignores the stick and uses the sprint direction. Speed uses
                    // only the sign of each axis, so diagonal input gives full walk speed on both.
                    // Example: (0.7, -0.7) with walk speed 100 gives X and Y speeds of 100 and
                    // -100.
                    if (_isSprintJump)
                    {
                        dir = new Vector2(Sprint.Dir, 0);
                    }
                    if (dir.Length() != 0)
                    {
                        BodyComponent.Displacement.Speed = new Vector3(CurrentWalkSpeed * Math.Sign(dir.X), CurrentWalkSpeed * Math.Sign(dir.Y), BodyComponent.Displacement.Speed.Z);
                    }
                    // `_isJumpHeld` starts from the button state and is cleared in `OnUpdate` once
                    // the button is released. It is never set back, so the descending flight
                    // toggle needs the button held from takeoff.
                    _isJumpHeld = IsTriggered(Controller.JumpAction);

                    // No impulse is applied when coming from Magnet. Every other entry, including
                    // a double jump re-entering from Fall, calls `StartJump`.
                    if (_fsm.PreviousState != (byte)PlayerState.Magnet)
                    {
                        if (_isSuperJump)
                        {
                            StartJump(GameSettings.Singleton.SuperJumpImpulseSprint);
                        }
                        else
                        {
                            StartJump(GameSettings.Singleton.JumpImpulse);
                        }
                    }

                    if (PlayerInfo != null)
                    {
                        PlayerInfo.JumpsPerformed++;
                    }

                    // The double-tap window starts counting down from the moment the jump is
                    // entered.
                    _extraJumpDoubleTapTimer = GameSettings.Singleton.ExtraJumpDoubleTapTime;
                    break;
                case StateStep.OnUpdate:
                    if (!IsTriggered(Controller.JumpAction))
                    {
                        _isJumpHeld = false;
                    }

                    if (!CheckHeroSwap())
                    {
                        if (CheckHeavyAttack(deltaTime, true))
                        {
                        }
                        else
                        {
                            // Only a normal first jump can trigger the extra jump here. Example:
                            // with a 0.25 s window, a second press 0.1 s after takeoff calls
                            // `DoDoubleJump`, provided no cutscene is running and the hero can
                            // double jump.
                            if (!_isSuperJump && !_isDoubleJump)
                            {
                                _extraJumpDoubleTapTimer -= deltaTime;

                                if (IsJustTriggered(Controller.JumpAction) && _extraJumpDoubleTapTimer > 0 && _currentCutscene == null && CurrentCharacterInfo.CanDoubleJump)
                                {
                                    DoDoubleJump();
                                }

                            }

                            // Once vertical speed turns negative, Z acceleration is reset to
                            // gravity. The later check in the same update then sends the player to
                            // Fall, or to flight.
                            if (BodyComponent.Displacement.Speed.Z < 0)
                            {
                                BodyComponent.Displacement.Acceleration = BodyComponent.Displacement.Acceleration.WithZ(GravityAcceleration);
                            }

                            if (BodyComponent.Displacement.Speed.Z < GameSettings.Singleton.JumpPeakRequiredSpeed
                                && Animator.CurrentAnimationName == JumpUpAnim.ID)
                            {
                                PlayAnimation(JumpApexAnim.ID);
                            }

                            bool isMoving = HandleMovement(0f);
                            // While sprint-jumping with no input, the X cap is held at walk speed
                            // in the sprint direction. Input that is more vertical, or whose X
                            // sign differs from `Dir` (including X equal to 0), cancels the sprint
                            // jump for the rest of the airtime.
                            if (_isSprintJump)
                            {
                                if (isMoving)
                                {
                                    Vector2 moveDir = GetDirection();
                                    if (Math.Abs(moveDir.X) < Math.Abs(moveDir.Y) || Math.Sign(moveDir.X) != Sprint.Dir)
                                    {
                                        _isSprintJump = false;
                                    }
                                }
                                else
                                {
                                    Vector2 speed = CurrentWalkSpeed * Vector2.UnitX * Sprint.Dir;
                                    BodyComponent.Displacement.MaxSpeed = ParisMath.ToVector3(speed).WithZ(GravityMaxSpeed);
                                }
                            }

                            // On the way down, a flight-capable hero who has held jump since
                            // takeoff switches to flying instead of entering Fall.
                            if (BodyComponent.Displacement.Speed.Z < 0)
                            {
                                if (_isJumpHeld && CurrentCharacterInfo != null && CurrentCharacterInfo.Flying && !IsFlying)
                                {
                                    ToggleFlying();
                                }
                                else
                                {
                                    _fsm.ChangeState((byte)PlayerState.Fall);
                                }
                            }
                            else if (IsOnGround)
                            {
                                _fsm.ChangeState((byte)PlayerState.Land);
                            }
                            else if (!IsFlying && ShouldJump() && CurrentCharacterInfo != null && CanQuickToggleToFlightHero && CurrentCharacterInfo.Flying)
                            {
                                ToggleFlying();
                            }
                            else if (HandleJumpAttack())
                            {
                            }
                            else if (CheckPowerAttack(false))
                            {
                            }
                            else if (CheckSpecialAttack(false))
                            {
                            }
                        }
                    }
                    break;
                case StateStep.OnExit:
                    break;
            }
        }

        /// <summary>
        /// Falling under gravity. The animation and sprint-jump state depend on whether the fall
        /// follows a jump, and a spawn drop-in adjusts collisions while active.
        /// </summary>
        public virtual void StateFall(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.OnEnter:
                    // After a jump, the sprint and super flags and the current apex animation are
                    // kept; `UpdateFall` swaps the apex animation for the fall animation once it
                    // finishes. Any other entry clears the flags and plays the fall animation at
                    // once.
                    if (_fsm.PreviousState != (byte)PlayerState.Jump)
                    {
                        _isSprintJump = false;
                        _isSuperJump = false;

                        PlayAnimation(JumpDownAnim.ID);
                    }

                    // The Z cap is reset to gravity only when it is currently non-negative. A
                    // negative Z cap left by the previous state is kept.
                    if (BodyComponent.Displacement.MaxSpeed.Z >= 0)
                    {
                        BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.MaxSpeed.WithZ(GravityMaxSpeed);
                    }

                    // A spawn drop-in adds the respawn kill-plane flag and stops colliding with
                    // the camera's top boundary. The exit restores top-boundary collisions.
                    if (IsSpawnDroppingIn)
                    {
                        BodyComponent.CollisionMask |= CollisionFlag.CurrentRespawnKillPlane;
                        BodyComponent.CollideWithCameraBoundaryTop = false;
                    }

                    _localTimer = 0;

                    break;
                case StateStep.OnUpdate:
                    UpdateFall(JumpDownAnim.ID, JumpApexAnim.ID, deltaTime);
                    break;
                case StateStep.OnExit:
                    // Both resets run on every exit, whether or not this fall was a drop-in.
                    BodyComponent.Displacement.OverrideDeceleration = null;
                    BodyComponent.CollideWithCameraBoundaryTop = true;
                    break;
            }
        }

        /// <summary>
        /// Shared per-frame fall logic, with the fall and apex animation names passed in. A pending
        /// hero swap skips the whole update.
        /// </summary>
        protected void UpdateFall(string fallAnimation, string apexAnimation, float deltaTime)
        {
            if (!CheckHeroSwap())
            {
                _localTimer += deltaTime;

                if (Animator.Finished && Animator.CurrentAnimationName == apexAnimation)
                {
                    PlayAnimation(fallAnimation);
                }

                bool isMoving = HandleMovement(0f);

                if (_isSprintJump)
                {
                    if (isMoving)
                    {
                        Vector2 dir = GetDirection();
                        if (Math.Abs(dir.X) < Math.Abs(dir.Y) || Math.Sign(dir.X) != Sprint.Dir)
                        {
                            _isSprintJump = false;
                        }
                    }
                    else
                    {
                        Vector2 speed = CurrentWalkSpeed * Vector2.UnitX * Sprint.Dir;
                        BodyComponent.Displacement.MaxSpeed = ParisMath.ToVector3(speed).WithZ(GravityMaxSpeed);
                    }
                }
                else if (IsJustTriggered(Controller.JumpAction) && CurrentCharacterInfo.CanDoubleJump && !_isDoubleJump)
                {
                    DoDoubleJump();
                    _fsm.ChangeState((byte)PlayerState.Jump);
                    return;
                }

                // Sprint detection keeps running through the fall.
                Sprint.Start(Controller);
                Sprint.Update(deltaTime, isMoving);

                if (IsOnGround)
                {
                    _fsm.ChangeState((byte)PlayerState.Land);
                }
                else if(!IsFlying && ShouldJump() && CurrentCharacterInfo != null && CanQuickToggleToFlightHero && CurrentCharacterInfo.Flying)
                {
                    ToggleFlying();
                    _fsm.ChangeState((byte)PlayerState.Idle);
                }
                else if(IsOnGround && !DoSprintCheck(isMoving))
                {
                    _fsm.ChangeState((byte)PlayerState.Land);
                }
                else if (HandleJumpAttack())
                {
                }
                else if (CheckPowerAttack(false))
                {
                }
                else if (CheckSpecialAttack(false))
                {
                }
                else if (IsSpawnDroppingIn)
                {
                    // `&&` binds tighter than `||`, so the visibility and scene checks guard only
                    // the above-camera-top test. The below-camera-bottom test is evaluated on its
                    // own.
                    if (((GameObject2d)this).IsVisibleOnScreen && Scene != null && Position.Y + BodyComponent.CollisionRect.Y < Scene.CurrentCamera.Position.Y 
                        || Position.Y + BodyComponent.CollisionRect.Y + BodyComponent.CollisionRect.Height >  Scene.CurrentCamera.Position.Y + Scene.CurrentCamera.Size.Y)
                    {
                        BodyComponent.CollisionMask |= CollisionFlag.CurrentRespawnKillPlane;
                    }
                }
            }
        }

        /// <summary>
        /// Landing stops all horizontal and vertical motion. It then waits out the land animation's
        /// duration, or leaves on the first update if there is none.
        /// </summary>
        public virtual void StateLand(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.OnEnter:
                    BodyComponent.Displacement.Speed = Vector3.Zero;
                    BodyComponent.Displacement.Acceleration = new Vector3(0, 0, GravityAcceleration);
                    BodyComponent.Displacement.MaxSpeed = new Vector3(0, 0, GravityMaxSpeed);

                    _localTimer = 0;

                    int animID;
                    // Example: with a land animation of 0.25 s and `deltaTime` 0.1, the timer
                    // reads 0.15, 0.05, then -0.05, so the state resolves on the third update.
                    if (CurrentCharacterInfo.LandAnimation.TryGetAnimID(out animID))
                    {
                        PlayAnimation(CurrentCharacterInfo.LandAnimation.ID);
                        _localTimer = Animator.GetAnimationDuration(animID);
                    }
                    break;
                case StateStep.OnUpdate:
                    _localTimer -= deltaTime;

                   // Idle inputs are read from the first update, so an action can interrupt the
                   // landing. `HasChanged` then stops the code below from overriding that
                   // transition.
                   CheckIdleInputs(deltaTime);

                    if (!_fsm.HasChanged && _localTimer < 0)
                    {
                        bool isMoving = GetDirection() != Vector2.Zero;

                        Sprint.Update(deltaTime, isMoving);

                        // After the wait, a successful sprint check wins. Otherwise
                        // `SelectMovementState` chooses the next state.
                        if (!DoSprintCheck(isMoving))
                        {
                            SelectMovementState(deltaTime);
                        }
                    }
                    break;
                case StateStep.OnExit:
                    break;
            }
        }

        /// <summary>
        /// Plays the grab anticipation animation with a fresh grab-detection damage info. Only the
        /// authoritative side resolves the outcome, once the animation ends.
        /// </summary>
        public virtual void StateGrabAntic(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.OnEnter:
                    PlayAnimation(CurrentCharacterInfo.GrabAnticAnim.ID);
                    CurrentGrabDetectionDamageInfo = new DamageInfoEx(this) { IsUsedForGrabDetection = true }; // the grab detection, new for each grab
                    if (CurrentGrabDetectionDamageInfo != null)
                    {
                        CurrentGrabDetectionDamageInfo.RefreshAttack(false);
                    }
                    break;
                case StateStep.OnUpdate:
                    // `GrabTarget` is read only when the animation has finished: a target leads to
                    // GrabGrab, and none leads to GrabMiss. A non-authoritative instance never
                    // leaves this state by itself.
                    if (Animator.Finished && HasAuthority)
                    {
                        if (GrabTarget != null)
                        {
                            _fsm.ChangeState((byte)PlayerState.GrabGrab);
                        }
                        else
                        {
                            _fsm.ChangeState((byte)PlayerState.GrabMiss);
                        }
                    }
                    break;
                case StateStep.OnExit:
                    break;
            }
        }       
    }

}
