/*
 * Drives the player's finite-state-machine handlers for attacks (rising, launcher, power, special,
 * tackle, heavy swing charge and release) and for reactions to being hit (hurt, stagger,
 * knockdown, grab, thrown). The FSM calls each handler once per StateStep (Entering, Ticking,
 * Post, Exiting, Cancel) with the frame's deltaTime. Most attack handlers pick CurrentAttack on
 * Entering and then hand every step to BaseStateAttack after their own switch, so state-specific
 * setup is always in place before the shared attack logic runs. State is shared through fields
 * such as CurrentAttack, _localTimer, AttackLoopTimer and the held-attack flags; for example, the
 * heavy swing charging state leaves CurrentAttack and its flags set for the heavy swing attack
 * state that follows it. Exits to idle, fall, dead or get-up states are usually gated on
 * HasAuthority, so only the authoritative instance picks them.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Audio;
using Paris.Engine.Combat;
using Paris.Engine.Cutscenes;
using Paris.Engine.Effects;
using Paris.Engine.Gameplay;
using Paris.Engine.GameObject;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Helper;
using Paris.Engine.Physic;
using Paris.Engine.Utilities;
using Paris.Game.Attacks;
using Paris.Game.Controller;
using Paris.Engine.Player;
using Debug = System.Diagnostics.Debug;
using Paris.Game.Data;
using Paris.Engine.FSM;

namespace Paris.Game.Actor
{
    public partial class Player : Character, IPlayer
    {
        /// <summary>
        /// Runs the rising attack. Entering takes the attack from the character info. Each tick
        /// then handles three cases in order: with no attack it drops to JumpFall; while vertical
        /// speed is negative it runs the fall update; otherwise, once the loop or recovery
        /// animation is playing, it lands. Because the descent branch is checked first, landing is
        /// only considered when vertical speed is zero or rising.
        /// </summary>
        public virtual void StateAttackRising(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Entering:
                    // This lookup can yield null, and the first tick covers that case by dropping
                    // to JumpFall.
                    CurrentAttack = CurrentCharacterInfo.AttackRising.GetAttack<MeleeAttackStats>();
                    break;
                case StateStep.Ticking:
                    if (CurrentAttack == null)
                    {
                        _fsm.ChangeState((byte)StateType.JumpFall);
                    }
                    else if (BodyComponent.Displacement.Speed.Z < 0)
                    {
                        // A negative Z speed means the body is descending, so the fall update
                        // receives this attack's recovery and loop animation IDs.
                        UpdateFall(CurrentAttack.AnimNormal.AnimRecovery.ID, CurrentAttack.AnimNormal.AnimLoop.ID, deltaTime);
                    }
                    else if (Animator.CurrentAnimationName == CurrentAttack.AnimNormal.AnimRecovery.ID
                             || Animator.CurrentAnimationName == CurrentAttack.AnimNormal.AnimLoop.ID)
                    {
                        // Both conditions must hold, so touching the ground while vertical speed
                        // is still nonzero does not yet switch to Land.
                        if (IsOnGround && BodyComponent.Displacement.Speed.Z == 0)
                        {
                            _fsm.ChangeState((byte)StateType.Land);
                        }
                    }
                    break;
                case StateStep.Post: break;
                case StateStep.Exiting: break;
                case StateStep.Cancel: break;
            }
            // Runs for every step after the switch, so the attack chosen on Entering is already
            // set when the shared attack code starts it.
            BaseStateAttack(stateStep, deltaTime, attackInterruptable: true);
        }

        /// <summary>
        /// Runs the team launcher attack. On exit, if a team swap target was recorded, it switches
        /// to the next hero and passes the Launcher team-help kind.
        /// </summary>
        public void StateLauncher(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Entering:
                    // Drops any buffered team swap press so that it does not fire again while the
                    // launcher plays; the swap happens instead on exit.
                    ClearBackBuffer(ActionBackBuffers.TeamSwap);
                    CurrentAttack = CurrentCharacterInfo.TeamLauncherAttack.GetAttack<MeleeAttackStats>();
                    break;
                case StateStep.Exiting:
                    if (TeamSwapTarget != null)
                    {
                        // The index wraps around the team, e.g. current index 1 with HeroLimit 2
                        // gives (1 + 1) % 2 = 0, the first hero.
                        SwitchHero((PlayerInfo.CurrentHeroIndex + 1) % PlayerInfo.HeroLimit, true, TeamHelp.Launcher);
                    }
                    break;
            }
            BaseStateAttack(stateStep, deltaTime, attackInterruptable: true);
        }

        /// <summary>
        /// Runs one step of the power-attack combo. Entering picks the entry for
        /// _currentPowerAttackStep. Ticking can chain straight into the next power attack or leave
        /// once recovery finishes. Exiting advances the combo step, so the next entry into this
        /// state uses the following list entry.
        /// </summary>
        public virtual void StatePowerAttack(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Entering:
                    _heroSwapCancelIntoPowerAttackWindow = 0f;
                    CheckChangeDirection();
                    // PowerAttackList must hold at least one attack, since its count is the
                    // divisor. The modulo keeps the index in range, e.g. step 4 with 3 attacks
                    // selects index 1.
                    CurrentAttack = PowerAttackList[_currentPowerAttackStep % PowerAttackList.Count];
                    _localTimer = 0.02f;
                    AudioManager.Singleton.PlaySound(CurrentCharacterInfo.PowerAttackSound);
                    _wasStateInterrupted = true;
                    break;

                case StateStep.Ticking:
                    CheckAttackChangeOnLanding();

                    // Chaining is allowed once the active phase's animation has finished, or at
                    // any point during recovery.
                    if ((CurrentAttackPhase == AttackPhase.Active && Animator.Finished) || CurrentAttackPhase == AttackPhase.Recovery)
                    {
                        // Chain straight into the next power attack if the player keeps pressing
                        if (CanSpamPowerAttack && ShouldPowerAttack(true))
                        {
                            // Picks the attack the same way as Entering, from the current combo
                            // step.
                            PlayerAttackStats nextAttack = PowerAttackList[_currentPowerAttackStep % PowerAttackList.Count];
                            if (TryStartPowerAttack(nextAttack))
                            {
                                // The chained attack starts directly in the Active phase. The
                                // early return skips both the exit check below and BaseStateAttack
                                // for this tick.
                                StartAttack(nextAttack, false, HomingDataType.Normal, true, AttackPhase.Active);
                                ForceNetworkSync = true;
                                return;
                            }
                        }
                    }

                    // The HasChanged check keeps a transition that was already requested this tick
                    // from being overridden. Only the authoritative instance decides the follow-up
                    // state.
                    if (!_fsm.HasChanged && CurrentAttackPhase == AttackPhase.Recovery && Animator.Finished && HasAuthority)
                    {
                        if (!IsOnGround)
                        {
                            // An airborne finish goes to Fall instead of a ground movement state.
                            _fsm.ChangeState((byte)StateType.Fall);
                        }
                        else if (!DoSprintCheck(GetDirection() != Vector2.Zero))
                        {
                            // This is reached only when the sprint check, given whether there is
                            // directional input, did not take over the transition.
                            SelectMovementState(deltaTime);
                        }
                        // Returns without calling BaseStateAttack on the tick that leaves the
                        // state.
                        return;
                    }
                    break;

                case StateStep.Exiting:
                    // Advancing on exit moves the combo forward one entry per completed attack,
                    // e.g. with 3 attacks the steps run 0, 1, 2, 0.
                    _currentPowerAttackStep = (_currentPowerAttackStep + 1) % PowerAttackList.Count;
                    if (_currentPowerAttackStep == 0)
                    {
                        // Each time the combo wraps back to its first entry, the alternate counter
                        // is re-rolled to 0 or 1 with even odds.
                        AttackAlternateCounter = ParisMath.GetRandom() < 0.5 ? 0 : 1;
                    }
                    break;
            }
            BaseStateAttack(stateStep, deltaTime, attackInterruptable: true);
        }

        /// <summary>
        /// Runs the special attack. The player cannot be hurt from Entering until Exiting. The
        /// state keeps a tinted flash effect running throughout, can move the character while the
        /// attack plays, and leaves through the same fall or movement check as the power attack,
        /// except that no authority check is made here.
        /// </summary>
        protected virtual void StateSpecialAttack(StateStep stateStep, float deltaTime)
        {
            // The flash is chosen on every step. If the team-up bonus flag changes while the state
            // is active, the tick check below sees a different animation and restarts the flash
            // with it.
            TintedFlashAnimation effectAnimation = _hasSpecialTeamUpBonus ? SpecialTeamActivatedFlash : SpecialSoloActivatedFlash;

            switch (stateStep)
            {
                    case StateStep.Entering:
                    // Hurt immunity lasts for the whole state and is restored on Exiting.
                    CanBeHurt = false;

                    CheckChangeDirection();
                    CurrentAttack = _specialAttack;
                    _isSpecialReadyForTeamUp = true;
                    RequestSpecialActivationFreeze();
                    
                    AudioManager.Singleton.PlaySound(CurrentCharacterInfo.SpecialAttackSound);
                    // Starts the flash only when none is running or a different animation is
                    // running, so an ongoing ping-pong loop is not restarted.
                    if (!TintedFlashEffect.Active || TintedFlashEffect.Animation != effectAnimation)
                    {
                        StartTintedFlashEffect(effectAnimation, TintedFlashLoopType.PingPong);
                    }

                    // Each activation gets a new random instance ID, so two uses of the special
                    // can be told apart.
                    SpecialAttackInstanceId = ParisMath.GetRandomInt();

                    // The full-team achievement check is made only when more than one player is
                    // present.
                    if (PlayerManager.Singleton.Players.Count > 1)
                    {
                        CheckFullTeamSpecialAchievement();
                    }
                    break;

                case StateStep.Ticking:
                    CheckHeroSwap();

                    // Re-applied every tick, so the flash comes back if it was stopped or
                    // replaced, and it follows any change of the team-up flag.
                    if (!TintedFlashEffect.Active || TintedFlashEffect.Animation != effectAnimation)
                    {
                        StartTintedFlashEffect(effectAnimation, TintedFlashLoopType.PingPong);
                    }

                    // Move around for duration of attack
                    if (CurrentCharacterInfo.SpecialAttackMoveSpeed > 0)
                    {
                        // The base direction is the X axis scaled by HorizontalValue. With the
                        // input-only option it becomes zero, so without directional input the
                        // horizontal max speed is zero and the character does not drift.
                        Vector2 baseDirection = Vector2.UnitX;
                        if (CurrentCharacterInfo.SpecialAttackMoveSpeedOnlyOnInput)
                        {
                            baseDirection = Vector2.Zero;
                        }

                        // Vector2 times speed times HorizontalValue fills X and Y, and
                        // GravityMaxSpeed fills Z. For example, speed 200 and HorizontalValue -1
                        // give a max speed of (-200, 0, GravityMaxSpeed).
                        BodyComponent.Displacement.MaxSpeed = new Vector3(baseDirection * CurrentCharacterInfo.SpecialAttackMoveSpeed * HorizontalValue, GravityMaxSpeed);
                        BodyComponent.Displacement.Acceleration = new Vector3(CurrentCharacterInfo.SpecialAttackMoveAcceleration, CurrentCharacterInfo.SpecialAttackMoveAcceleration, GravityAcceleration);

                        Vector2 direction = GetDirection();
                        if (direction.Length() > 0)
                        {
                            // With input, max speed follows the input direction as given, with no
                            // normalizing here; e.g. direction (0.6, 0.8) and speed 200 give (120,
                            // 160).
                            Vector2 moveSpeed = CurrentCharacterInfo.SpecialAttackMoveSpeed * direction;
                            BodyComponent.Displacement.MaxSpeed = ParisMath.WithZ(ParisMath.ToVector3(moveSpeed), GravityMaxSpeed);
                        }
                    }

                    // When UpdateAttack returns true the attack is moved to Recovery, and the exit
                    // check below then waits for the animation to finish.
                    if (UpdateAttack(deltaTime))
                    {
                        CurrentAttackPhase = AttackPhase.Recovery;
                    }

                    CheckAttackChangeOnLanding();

                    // Unlike the power attack exit, this check has no HasAuthority condition.
                    if (!_fsm.HasChanged && CurrentAttackPhase == AttackPhase.Recovery && Animator.Finished)
                    {
                        if (!IsOnGround)
                        {
                            _fsm.ChangeState((byte) StateType.Fall);
                        }
                        else if (!DoSprintCheck(GetDirection() != Vector2.Zero))
                        {
                            SelectMovementState(deltaTime);
                        }
                        return;
                    }
                    break;

                case StateStep.Post:
                    break;

                case StateStep.Exiting:
                    // Restores the ability to be hurt that was removed on Entering, and clears the
                    // team-up bonus so the next special starts with the solo flash.
                    CanBeHurt = true;
                    _hasSpecialTeamUpBonus = false;
                    StopTintedFlashEffect();
                    if (IsPassiveAbilityReady)
                    {
                        // The passive ability effect is resumed only when the passive is ready.
                        ResumePassiveAbilityEffect();
                    }
                    break;

                case StateStep.Cancel:
                    break;
            }
            // Loop hits are not triggered for the special. Manual hover is turned on only when the
            // special moves the character.
            BaseStateAttack(stateStep, deltaTime, triggerLoopHit: false, doManualHover: (CurrentCharacterInfo.SpecialAttackMoveSpeed > 0));
        }

        /// <summary>
        /// Runs the tackle. Entering sets the tackle attack and a short local timer.
        /// BaseStateAttack runs non-interruptible, and movement reversal is then handled every
        /// step. Normal walking movement limits are restored either once recovery starts or on
        /// exit, unless the next state is another attack that keeps the tackle's momentum.
        /// </summary>
        public virtual void StateTackleAttack(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Entering:
                    CurrentAttack = GetTackleAttack();
                    _localTimer = 0.07f;
                    break;

                case StateStep.Ticking:
                    // The timer is decremented only while positive, so it stops at or just below
                    // zero, e.g. 0.07 with 0.05 steps gives 0.02 and then -0.03.
                    if (_localTimer > 0)
                    {
                        _localTimer -= deltaTime;
                    }
                    break;

                case StateStep.Exiting:
                    // Only restore normal movement if our NEXT state is not an attack.
                    if (_fsm.NextState != (byte)StateType.AttackRising && _fsm.NextState != (byte)StateType.AttackLauncher && _fsm.NextState != (byte)StateType.AttackTackle)
                    {
                        // Zero horizontal max speed with walk acceleration brings the body back
                        // under normal walking control, and the gravity limits on Z are kept.
                        BodyComponent.Displacement.MaxSpeed = new Vector3(0, 0, GravityMaxSpeed);
                        BodyComponent.Displacement.Acceleration = new Vector3(CurrentWalkAcceleration, CurrentWalkAcceleration, GravityAcceleration);
                    }
                    break;
            }
            // Runs before the recovery check below, so that check sees the attack phase as updated
            // this tick.
            BaseStateAttack(stateStep, deltaTime, attackInterruptable: false);
            HandleMovementReversal();

            // Restore normal movement once the tackle is recovering.
            if (stateStep == StateStep.Ticking && _fsm.CurrentState == (byte)StateType.AttackTackle && CurrentAttackPhase == AttackPhase.Recovery)
            {
                // Applies only while the FSM still reports the tackle state and the attack is in
                // Recovery, so the tackle speed ends as soon as recovery begins.
                BodyComponent.Displacement.MaxSpeed = new Vector3(0, 0, GravityMaxSpeed);
                BodyComponent.Displacement.Acceleration = new Vector3(CurrentWalkAcceleration, CurrentWalkAcceleration, GravityAcceleration);
            }
        }

         
        /// <summary>
        /// Shared charge-and-hold logic for a heavy swing. It starts releaseAttack in its loop
        /// animation. While the attack button is held (or _heldAttackNoManualRelease is set),
        /// _localTimer grows. When it reaches chargingDuration, fullyChargedAttack replaces the
        /// current attack. When the button is released, AttackLoopTimer is set to zero, and once it
        /// is at or below zero in the loop animation, or once auto-unleash is flagged, the state
        /// moves to AttackHeavy. Dodge, parry and jump input can interrupt the charge.
        /// </summary>
        public void BaseStateHeavySwingCharging(StateStep stateStep, float deltaTime, string playerActionName, PlayerAttackStats releaseAttack, float chargingDuration, float autoAttackDelay, PlayerAttackStats fullyChargedAttack)
        {
            bool isWalking = GetDirection() != Vector2.Zero;

            switch (stateStep)
            {
                case StateStep.Entering:
                    // Horizontal movement is stopped so the character stands still while charging.
                    FlyingHelper.StopHorizontalMovement(this, CurrentWalkAcceleration);

                    _heldAttackNoManualRelease = false;
                    _heldAttackShouldUnleash = false;

                    CurrentAttack = releaseAttack;
                    // Throws if no release attack was passed in, since every tick reads
                    // CurrentAttack.
                    Assert.Throw(CurrentAttack != null, "Attack must be set before BaseStateHeavySwingCharing is started");

                    StartAttack(CurrentAttack, isWalking);
                    // A null AttackLoopTimer means no release is pending. The transition check
                    // further down requires a value.
                    AttackLoopTimer = null;
                    _localTimer = 0;

                    // The charged sound plays only if the fully-charged flag from the previous
                    // charge was still set; both flags are cleared right after.
                    if (_isHeavySwingFullyCharged)
                    {
                        AudioManager.Singleton.PlaySound(CurrentCharacterInfo.ChargedAttackSound);
                    }

                    _forceHeavyAttackFullyCharged = false;
                    _isHeavySwingFullyCharged = false;
                    break;

                case StateStep.Ticking:
                    Assert.Throw(CurrentAttack != null, "Attack must be set during BaseStateHeavySwingCharing tick");

                    Sprint.Start(Controller);
                    bool isMoving = (GetDirection() != Vector2.Zero);
                    Sprint.Update(deltaTime, isMoving);

                    // The animator is looked up for the current attack once per tick, before any
                    // swap to the fully charged attack below.
                    var animator = GetAttackAnimator(CurrentAttack);
                    if (_isHeavySwingFullyCharged)
                    {
                        
                        // Auto-release happens a fixed delay after full charge, e.g.
                        // chargingDuration 1.0 and autoAttackDelay 0.5 unleash once the timer
                        // reaches 1.5.
                        if(CurrentCharacterInfo.HeavySwingAutoAttackWhenCharged && _localTimer >= chargingDuration+autoAttackDelay)
                        {
                            _heldAttackShouldUnleash = true;
                        }

                        
                        // Stay in the arrested dust attack step until the player lets go of the button
                        if (_localTimer <= 0)
                        {
                            
                            // && binds tighter than ||, so non-authoritative instances always take
                            // this holding branch. The authoritative one takes it only while the
                            // button is held and no auto-unleash is pending.
                            if (!HasAuthority || (_heldAttackNoManualRelease || IsTriggered(Controller.AttackAction)) && !_heldAttackShouldUnleash)
                            {
                                AttackLoopTimer = null;

                                // Force _localTimer to be reset to the chargingDuration so that we immediately go to the fully charged animation
                                if (_forceHeavyAttackFullyCharged)
                                {
                                    _localTimer = chargingDuration;
                                }
                            }
                            else if (HasAuthority)
                            {
                                // If the player releases, exit the hold, but first let the attack loop so we can get into the recovery step on the next attack loop hit
                                AttackLoopTimer = 0f;
                            }
                        }
                        else
                        {
                            if (HasAuthority)
                            {
                                //We update a _heldAttackNoManualRelease, if in the last tick we did not get a manual release, we will force stop charging and attack for the current tick. 
                                if ((_heldAttackNoManualRelease || IsTriggered(Controller.AttackAction)) && !_heldAttackShouldUnleash)
                                {
                                    // If the player is still charging, let the hold animation loop
                                    AudioManager.Singleton.PlaySound(CurrentCharacterInfo.ChargeAttackSoundLoop);
                                    // The timer keeps accumulating during the charged hold, which
                                    // is what lets the auto-release threshold above be reached.
                                    _localTimer += deltaTime;
                                }
                                else
                                {
                                    // If the player releases, exit the hold, but first let the attack loop so we can get into the recovery step on the next attack loop hit
                                    //We need to play the releaseAnim
                                    animator.CurrentAnimationName = CurrentAttack.AnimNormal.AnimLoop.ID;                                    
                                    AttackLoopTimer = 0f;
                                }
                            }
                            else
                            {
                                // Non-authoritative copies keep looping the sound and the timer,
                                // and leave release decisions to the authority.
                                AudioManager.Singleton.PlaySound(CurrentCharacterInfo.ChargeAttackSoundLoop);
                                _localTimer += deltaTime;
                            }

                        }
                    }
                    else if (animator.CurrentAnimationName == CurrentAttack?.AnimNormal.AnimLoop.ID)
                    {
                        // Same held-button test as in the charged branch. It only runs while the
                        // current attack's loop animation is playing.
                        if (!HasAuthority || (_heldAttackNoManualRelease || IsTriggered(Controller.AttackAction)) && !_heldAttackShouldUnleash)
                        {
                            // If the player is still charging, update the timer
                            _localTimer += deltaTime;

                            // Requires a non-null charged attack. For example, with
                            // chargingDuration 0.8 the swap happens on the first held tick where
                            // the summed deltaTime reaches 0.8.
                            if (_localTimer >= chargingDuration && fullyChargedAttack != null)
                            {
                                CurrentAttack = fullyChargedAttack;

                                if (this.HasDamageAuthority)
                                {
                                    // The charged attack's damage info is regenerated only on the
                                    // instance that has damage authority.
                                    CurrentAttackDamageInfo = fullyChargedAttack.GenerateDamageInfo(this);
                                }

                                // Sets the flag that sends the following ticks into the charged
                                // branch above.
                                _isHeavySwingFullyCharged = true;
                            }
                        }
                        else if (HasAuthority)
                        {
                            // If the player releases, exit the hold, but first let the attack loop so we can get into the recovery step on the next attack loop hit
                            AttackLoopTimer = 0f;

                        }
                    }

                    // Leaves for AttackHeavy when auto-unleash is flagged, or when a release has
                    // armed AttackLoopTimer at or below zero while the loop animation is still
                    // playing.
                    if (_heldAttackShouldUnleash || (animator.CurrentAnimationName == CurrentAttack?.AnimNormal.AnimLoop.ID && AttackLoopTimer.HasValue && AttackLoopTimer <= 0f))
                    {
                        // While the character is frozen the transition is held back and retried on
                        // later ticks.
                        bool networkSynchonized = !IsFrozen;

                        if (networkSynchonized)
                        {
                            _fsm.ChangeState((byte)StateType.AttackHeavy);
                            // Breaks out of the switch, so the defense, jump and attack updates
                            // below are skipped on the leaving tick.
                            break;
                        }
                    }

                    // Defense input takes priority over jumping. Characters with the Dodge defense
                    // type dodge in the input direction, and all others go to DefensePose.
                    if (ShouldDodgeBlockParry())
                    {
                        if (CurrentCharacterInfo.Defense == DefenseType.Dodge)
                        {
                            Vector2 direction = GetDirection();
                            DoDodgeOrRoundoff(direction);
                        }
                        else
                        {
                            _fsm.ChangeState((byte) StateType.DefensePose);
                        }
                    }
                    else if (ShouldJump())
                        _fsm.ChangeState((byte)StateType.JumpTakeOff);
                    else
                        UpdateAttack(deltaTime);
                    
                    // UpdateAttack advances the charge animation only on ticks where no other
                    // action was taken.
                    break;

                case StateStep.Post: break;

                case StateStep.Exiting:
                    // When the next state is AttackHeavy the attack is left running so that state
                    // continues it; otherwise it is stopped, and StopAttack is told whether the
                    // next state is an attack.
                    if (_fsm.NextState != (byte)StateType.AttackHeavy)
                    {
                        StopAttack(IsNextStateAnAttackState);
                    }
                    // Forcing the hold released and zeroing the hold timer clear the held-button
                    // tracking, so the next attack does not start with leftover charge time.
                    _attackButtonForceReleaseHold = true;//Additional force release hold timer
                    _attackButtonHoldTimer = 0f;
                    break;
            }
        }


        /// <summary>
        /// Heavy swing charging with this character's heavy swing attacks. The step switch does
        /// nothing, and all the work is done by the shared charging method.
        /// </summary>
        public virtual void StateHeavySwingCharging(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Entering:
                    break;

                case StateStep.Ticking:
                    break;

                case StateStep.Post:
                    break;

                case StateStep.Exiting:
                    break;

                case StateStep.Cancel:
                    break;
            }

            // Without a fully charged variant, chargingDuration and the auto delay are 0 and the
            // regular swing is passed as the charged attack. The first held tick then reaches the
            // zero threshold, sets the same attack again and marks the swing as fully charged.
            BaseStateHeavySwingCharging(stateStep, deltaTime, "HeavySwing", _heavySwingAttack, _heavySwingAttackFullyCharged != null ? CurrentCharacterInfo.HeavySwingFullyChargedHoldDuration : 0, _heavySwingAttackFullyCharged != null ?CurrentCharacterInfo.HeavySwingFullyChargedAutoAttackReleaseDelay:0, _heavySwingAttackFullyCharged ?? _heavySwingAttack);
        }

        
        /// <summary>
        /// Runs the heavy swing release that follows charging. Entering prepares the loop
        /// animation, either for a non-authoritative copy or when arriving with no current attack.
        /// Ticking lets the player cancel the recovery animation into a power or special attack,
        /// and otherwise leaves through the sprint or movement check once the attack finishes or a
        /// cutscene is running.
        /// </summary>
        protected virtual void StateHeavySwingAttack(StateStep stateStep, float deltaTime)
        {
            bool isWalking = (GetDirection() != Vector2.Zero);

            switch (stateStep)
            {
                case StateStep.Entering:
                    if (!HasAuthority)
                    {
                        // A non-authoritative copy forces the regular swing's loop animation and
                        // arms AttackLoopTimer at zero, so it moves on to the release without
                        // checking any input.
                        GetAttackAnimator(CurrentAttack).CurrentAnimationName = _heavySwingAttack.AnimNormal.AnimLoop.ID;
                        AttackLoopTimer = 0f;
                        break;
                    }

                    //when dust attack fully charged, CurrentAttack is null and is set here.
                    //this means that BaseStateHeavySwingCharging has already set both directions
                    //this also means that we play the chargeloop sound (since there is no unleash/swing sound)
                    if (CurrentAttack == null)
                    {
                        // The fully charged attack is loaded straight from the character info for
                        // the case where no attack was carried over from charging.
                        CurrentAttack = CurrentCharacterInfo.HeavySwingAttackFullyCharged.GetAttack<MeleeAttackStats>();
                        _heldAttackShouldUnleash = true; //dust attack releases auto after first chargeloop. Because of some illogical UpdateAttack/StateAttack bullshit we just skip already the first tick of
                        AttackLoopTimer = 0;
                        //4 lines above creates the first tick to exist in attack anim loop, just so there is hitreaction consistency among enemies.
                        
                        PlayAnimation(CurrentAttack.AnimNormal.AnimLoop.ID);
                        AttackLoopTimer = 0f;

                        // The charge loop sound is played here.
                        AudioManager.Singleton.PlaySound(CurrentCharacterInfo.ChargeAttackSoundLoop);
                        break;
                    }

                    break;

                case StateStep.Ticking:
                    Sprint.Start(Controller);
                    bool isMoving = (GetDirection() != Vector2.Zero);
                    Sprint.Update(deltaTime, isMoving);

                    // If the animation is at the recovery step, let it play for a few frames and keep the capacity to spam attacks
                    if (GetAttackAnimator(CurrentAttack).CurrentAnimationName == _heavySwingAttack.AnimNormal.AnimRecovery.ID)
                    {
                        // Check if the player is trying to spam the attack
                        if (CheckPowerAttack(true)
                         || CheckSpecialAttack(true))
                        {
                            break;
                        }
                    }

                    // An active cutscene also ends the state, even if the attack has not reported
                    // that it is finished.
                    if (UpdateAttack(deltaTime) || _currentCutscene != null)
                    {
                        if (!DoSprintCheck(isMoving))
                        {
                            SelectMovementState(deltaTime);
                        }
                    }
                    break;

                case StateStep.Post: break;

                case StateStep.Exiting:
                    // The attack is always stopped on exit, and StopAttack is told whether the
                    // next state is an attack.
                    StopAttack(IsNextStateAnAttackState);
                    _attackButtonHoldTimer = 0f;
                    break;
            }
        }



        /// <summary>
        /// Runs normal hitstun. Entering starts the hit, records a possible team swap target and
        /// sets the hurt timer. Ticking counts the timer down only while not frozen, then returns
        /// to movement. Before the timer runs out, a buffered power attack, a special, or a team
        /// swap can end the stun early, checked in that order.
        /// </summary>
        public virtual void StateHurt(StateStep stateStep, float deltaTime)
        {
            PhysicsBodyComponent physicsBody = BodyComponent;
            switch (stateStep)
            {
                case StateStep.Entering:
                    FlyingHelper.StopHorizontalMovement(this, CurrentWalkAcceleration);

                    StartNormalHit(false);
                    // Any buffered dodge, block or parry input is dropped when the hit lands.
                    ClearBackBuffer(ActionBackBuffers.DodgeBlockParry);

                    // Kinda hack fix to prevent infinite loop of parry if Zaan happens to hit Sheena just as she finishes a Parry hitstun.

                    if (_fsm.PreviousState == (byte)StateType.Parry)
                    {
                        // After a parry, the player only turns toward the attacker. The team-swap
                        // target capture, the timer reset and the hitstun animation below are
                        // skipped.
                        Face(CurrentHitReceivedResult?.Instigator);
                        break;
                    }

                    // A direct enemy attacker is taken as the swap target without a range check. A
                    // projectile's enemy owner is taken only when it is within team swap range.
                    if (CurrentHitReceivedResult?.Instigator is Enemy enemy)
                    {
                        TeamSwapTarget = enemy;
                    }
                    else if (CurrentHitReceivedResult?.Instigator is Projectile projectile
                             && projectile.Owner is Enemy projectileOwner
                             && IsTargetInTeamSwapRange(projectileOwner))
                    {
                        TeamSwapTarget = projectileOwner;
                    }
                    _localTimer = HurtDuration;
                    PlayRandomHitstunAnim();

                    if (IsFrozen)
                    {
                        // A hit received while frozen also pauses the character.
                        Paused = true;
                    }
                    break;

                case StateStep.Ticking:
                    UpdateNormalHit(deltaTime);

                    Sprint.Start(Controller);
                    bool isMoving = (GetDirection() != Vector2.Zero);
                    Sprint.Update(deltaTime, isMoving);

                    // The timer does not run while frozen, so a freeze lengthens the stun by its
                    // own duration.
                    if (!IsFrozen)
                    {
                        _localTimer -= deltaTime;
                        if (_localTimer <= 0)
                        {
                            // When the timer reaches zero, the stun ends through the sprint check
                            // or the movement state selection.
                            if (!DoSprintCheck(isMoving))
                            {
                                SelectMovementState(deltaTime);
                            }
                        }
                        else
                        {
                            // Changing state from HurtStun has to be quick, so allow pre-buffering on recovery
                            if (!CheckPowerAttack(false))
                            {
                                // Also allow switch on Special Attack
                                if(!CheckSpecialAttack(false))
                                {
                                    // A swap needs a recorded target, an active buffered TeamSwap
                                    // input and a next hero that is ready. The next index wraps
                                    // with the same modulo used elsewhere.
                                    if (TeamSwapTarget != null && IsBackBufferActive(ActionBackBuffers.TeamSwap, true) &&
                          HeroReadyForTeamSwapOrHelp((PlayerInfo.CurrentHeroIndex + 1) %
                                                      PlayerInfo.HeroLimit))
                                    {
                                        SwitchHero((PlayerInfo.CurrentHeroIndex + 1) % PlayerInfo.HeroLimit, true, TeamHelp.TeamSwap);
                                        // The swap is marked on the player info.
                                        PlayerInfo.JustSwapped = true;
                                    }
                                }
                            }
                        }
                    }
                    break;

                case StateStep.Post: break;

                case StateStep.Exiting:
                    // Ends the hit started on Entering.
                    StopNormalHit(false);
                    break;

                case StateStep.Cancel:
                    break;
            }
        }
        
        /// <summary>
        /// Runs stagger. It has the same timer-driven flow and early cancels as StateHurt, but uses
        /// StaggerAnim, its FX and StaggerDuration, and it records no team swap target of its own,
        /// relying on one that is already set.
        /// </summary>
        protected virtual void StateStagger(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Entering:
                    FlyingHelper.StopHorizontalMovement(this, CurrentWalkAcceleration);

                    PlayAnimation(StaggerAnim.ID);
                    PlayStaggerFX();
                    // The stagger timer counts down only while not frozen, as in hurt.
                    _localTimer = StaggerDuration;
                    break;

                case StateStep.Ticking:
                    Sprint.Start(Controller);
                    bool isMoving = (GetDirection() != Vector2.Zero);
                    Sprint.Update(deltaTime, isMoving);

                    if (!IsFrozen)
                    {
                        _localTimer -= deltaTime;
                        if (_localTimer <= 0)
                        {
                            if (!DoSprintCheck(isMoving))
                            {
                                SelectMovementState(deltaTime);
                            }
                        }
                        else
                        {
                            // Changing state from Stagger has to be quick, so allow pre-buffering on recovery
                            if (!CheckPowerAttack(false))
                            {
                                // Also allow switch on Special Attack
                                if (!CheckSpecialAttack(false))
                                {
                                    if (TeamSwapTarget != null && IsBackBufferActive(ActionBackBuffers.TeamSwap, true) &&
                            HeroReadyForTeamSwapOrHelp((PlayerInfo.CurrentHeroIndex + 1) %
                                                        PlayerInfo.HeroLimit))
                                    {
                                        // Swaps to the next hero, with the same conditions and
                                        // order of checks as in the hurt state.
                                        SwitchHero((PlayerInfo.CurrentHeroIndex + 1) % PlayerInfo.HeroLimit, true, TeamHelp.TeamSwap);
                                        PlayerInfo.JustSwapped = true;
                                    }
                                }
                            }
                        }
                    }
                    break;

                case StateStep.Post: break;

                case StateStep.Exiting:
                    // Exit cleanup uses the same normal-hit stop as hurt.
                    StopNormalHit(false);
                    break;

                case StateStep.Cancel:
                    break;
            }
        }

        

        /// <summary>
        /// Runs a knockdown arc. The character is launched in the ascending animation and cannot be
        /// hurt during the fall. The state switches to the descending animation once vertical speed
        /// stops rising. On ground contact it either bounces or, once the animation finishes on the
        /// authority, goes to Dead, GetUpInvincible or Idle.
        /// </summary>
        public void StateKnockdownFall(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Entering:
                    // Flying is switched off when the knockdown starts.
                    IsFlying = false;
                    PlayAnimation(KnockdownAscendingAnim.ID);
                    StartKnockdownHit();
                    CanBeHurt = false;
                    // This flag is consumed on the first tick after the hit reaction has started,
                    // which delays the ground check below by one tick.
                    IsWaitingForCollisionUpdate = true;

                    // Enables the character to fall off the bottom of the map if they are KO
                    EnableFallOffBottomIfKO();

                    AudioManager.Singleton.PlaySound(CurrentCharacterInfo.KnockdownSound);
                    break;

                case StateStep.Ticking:
                    // A hero swap ends the tick before the knockdown update runs.
                    if (CheckHeroSwap()) break;

                    UpdateKnockdownHit(deltaTime);

                    Sprint.Start(Controller);
                    bool isMoving = (GetDirection() != Vector2.Zero);
                    Sprint.Update(deltaTime, isMoving);

                    // Nothing below runs until the knockdown hit reaction has actually started.
                    if (!HasStartedHitReaction) break;

                    if (IsWaitingForCollisionUpdate)
                    {
                        IsWaitingForCollisionUpdate = false;
                        break;
                    }

                    if (IsOnGround)
                    {
                        // Each ground contact is checked for a bounce first. The bounce restarts
                        // the bounce animation, and the exit states are chosen only when no bounce
                        // is due.
                        if (ShouldKnockdownBounce)
                        {
                            StartKnockdownBounce();
                            PlayAnimation(KnockdownBounceAnim.ID);
                        }
                        else
                        {
                            if (HasAuthority && Animator.Finished)
                            {
                                // Handle KO's / DeadStates
                                if (IsKO)
                                {
                                    // KO takes precedence. A non-active player object gets up
                                    // invincible, and the active one returns to Idle.
                                    _fsm.ChangeState((byte)StateType.Dead);
                                }
                                else if (!IsActivePlayerObject)
                                {
                                    _fsm.ChangeState((byte)StateType.GetUpInvincible);
                                }
                                else
                                {
                                    _fsm.ChangeState((byte)StateType.Idle);
                                }
                            }
                        }
                    }
                    else if (BodyComponent.Displacement.Speed.Z <= 0 &&
                             Animator.CurrentAnimationName == KnockdownAscendingAnim.ID)
                    {
                        // The animation name check makes this switch happen once, since afterwards
                        // the descending animation is playing.
                        PlayAnimation(KnockdownDescendingAnim.ID);
                    }
                    break;

                case StateStep.Post:
                    // Post runs the knockdown's after-update step each frame.
                    PostUpdateKnockdownHit(deltaTime);
                    break;

                case StateStep.Exiting:
                    StopKnockdownHit();
                    // Restores the ability to be hurt that was removed on Entering.
                    CanBeHurt = true;
                    break;

                case StateStep.Cancel: break;
            }
        }

        /// <summary>
        /// Runs being held by a grabber. Entering stops motion and, on the authority, sets up the
        /// reaction's duration. Ticking ends the grab if the grabber is gone, or lets a team grab
        /// cancel swap heroes. Exiting tells a still-active grabber why the grab ended and then
        /// always finishes the reaction.
        /// </summary>
        public void StateGrabReaction(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Entering:
                    BodyComponent.Displacement.ResetSpeed();
                    PlayAnimation(HitstunAnim.ID);
                    if (HasAuthority)
                    {
                        Enemy enemy = GrabInstigator as Enemy;
                        // If the grabber is not an Enemy, the cast yields null and the duration
                        // falls back to 2.
                        SetupGrabReaction(enemy?.GrabDuration ?? 2f);
                    }
                    _followGrabInstigator = true;
                    _wasStateInterrupted = true;
                    break;

                case StateStep.Ticking:
                    UpdateGrabReaction(deltaTime);

                    // A missing or inactive grabber ends the reaction with AttackerDisappeared.
                    if (GrabInstigator == null || !GrabInstigator.Active)
                    {
                        StopGrabReaction(StopGrabReason.AttackerDisappeared);
                    }
                    else if (HasAuthority && ShouldTeamGrabCancel())
                    {
                        // Only the authority checks the team grab cancel and swaps to the next
                        // hero.
                        SwitchHero((PlayerInfo.CurrentHeroIndex + 1) % PlayerInfo.HeroLimit, true, TeamHelp.TeamSwap);
                    }

                    break;

                case StateStep.Post: break;

                case StateStep.Exiting:
                    if (GrabInstigator != null && GrabInstigator.Active)
                    {
                        //Victim got the normal reaction to the grab, we will let the grabber know so it can default to the

                        if (_fsm.NextState == (int)StateType.GrabSuccessNormalVictimReaction)
                        {
                            // A move into the normal victim reaction state is reported as a normal
                            // reaction, and any other next state is reported as an interruption.
                            StopGrabReaction(StopGrabReason.VictimNormalReaction);
                        }
                        else
                        {
                            StopGrabReaction(StopGrabReason.VictimInterrupted);
                        }
                    }

                    // Called on every exit, whether or not the grabber is still active.
                    FinishGrabReaction();
                    break;

                case StateStep.Cancel: break;
            }
        }

        /// <summary>
        /// Runs the base throw, then plays the animation named Kdfall, so that is the animation in
        /// effect after the call.
        /// </summary>
        public override void DoThrow(Vector3? newPos = null)
        {
            base.DoThrow(newPos);
            PlayAnimation("Kdfall");
        }

        /// <summary>
        /// Runs a thrown arc. It mirrors the knockdown landing logic, but ground contact only
        /// counts once the grabber reference has been cleared. On exit it stops both the grab
        /// recovery and the throw.
        /// </summary>
        public void StateThrown(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Entering:
                    IsFlying = false; //This is a hack for the Airtackle 'fix'
                    // The pending hit result becomes the current one when the throw begins, so
                    // later reads of the current hit see the throw's data.
                    _currentHitReceivedResult = _pendingHitReceivedResult;
                    // The bounce flag is cleared for each throw.
                    _hasBounced = false;
                    break;

                case StateStep.Ticking:
                    if (CheckHeroSwap()) break;
                    // While GrabInstigator is still set, touching the ground does not end the
                    // state, and the air branch handles the animation instead.
                    if (IsOnGround && GrabInstigator == null)
                    {
                        if (ShouldThrownBounce)
                        {
                            // A bounce replays the bounce animation, and the exit states are
                            // chosen only once no bounce is due.
                            StartThrownBounce();
                            PlayAnimation(KnockdownBounceAnim.ID);
                        }
                        else
                        {
                            if (HasAuthority && Animator.Finished)
                            {
                                // Handle KO's / DeadStates
                                if (IsKO)
                                {
                                    // Same outcome order as knockdown: Dead on KO, GetUpInvincible
                                    // for a non-active player object, otherwise Idle.
                                    _fsm.ChangeState((byte)StateType.Dead);
                                }
                                else if (!IsActivePlayerObject)
                                {
                                    _fsm.ChangeState((byte)StateType.GetUpInvincible);
                                }
                                else
                                {
                                    _fsm.ChangeState((byte)StateType.Idle);
                                }
                            }
                        }
                    }
                    else
                    {
                        var body = BodyComponent;
                        // Switches from ascending to descending once vertical speed is zero or
                        // below, and only while the ascending animation is still playing.
                        if (body.Displacement.Speed.Z <= 0 && Animator.CurrentAnimationName == KnockdownAscendingAnim.ID)
                        {
                            PlayAnimation(KnockdownDescendingAnim.ID);
                        }
                    }
                    break;

                case StateStep.Post: break;

                case StateStep.Exiting:
                    // Grab recovery and the throw are both stopped on exit.
                    StopGrabRecovery();
                    StopThrown();
                    break;

                case StateStep.Cancel: break;
            }
        }
    }
}
