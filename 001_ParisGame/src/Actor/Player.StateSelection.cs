/*
 * Picks the state-machine state a player hero enters after a hero swap, after input, or after a
 * combat event, and keeps animation, energy, health and grab timers in step with that choice. When
 * a hero is brought in, SelectActivatedState asks GetSwapAction for the assist settings that match
 * the team help type. It then charges energy, places the hero, and starts a special, a delayed
 * activation or the configured state. Otherwise it mirrors what the outgoing hero was doing.
 * CheckIdleInputs polls buffered inputs in a fixed priority order and hands off to
 * CheckPowerAttack, CheckSpecialAttack and SelectMovementState, which all drive the shared _fsm.
 * Most state decisions are gated on HasAuthority, so only the owning side makes them.
 */
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Combat;
using Paris.Engine.Cutscenes;
using Paris.Engine.Damage;
using Paris.Engine.Data;
using Paris.Engine.GameObject;
using Paris.Engine.Gameplay;
using Paris.Engine.Graphics;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Helper;
using Paris.Engine.Input;
using Paris.Engine.Menu;
using Paris.Engine.Messaging;
using Paris.Engine.Networking;
using Paris.Engine.Physic;
using Paris.Engine.Utilities;
using Paris.Game.Attacks;
using Paris.Game.Damage;
using Paris.Game.Data;
using Paris.Game.Network.Packets;
using System;
using System.Linq;
using System.Xml.Serialization;
using CombatLayer = Paris.Engine.Utilities.Layer;

namespace Paris.Game.Actor
{
    public partial class Player : Character, IPlayer
    {
        #region Hero Specific Function

        /// <summary>
        /// Runs when this hero becomes active. With an outgoing hero and usable assist settings it
        /// performs the assist entry: energy, facing, spawn position, start speed and state.
        /// Otherwise it carries over the outgoing hero's recorded activity. If neither applies, it
        /// falls back to Falling or Idle depending on height above the floor.
        /// </summary>
        protected virtual void SelectActivatedState(Player oldHero, Enemy target, TeamHelp teamHelp)
        {
            _currentTeamSwapSettings = null;
            // Without authority no state is chosen here, and only the settings reset above takes
            // effect.
            if (!HasAuthority)
                return;

            if (oldHero != null)
            {
                int flip;

                // DeadHero skips the assist settings entirely. It only gives a light rumble and
                // then uses the carry-over logic below.
                if (teamHelp != TeamHelp.DeadHero)
                {
                    // Settings can be null, for example TeamSwap with no target. In that case this
                    // block is skipped and the carry-over logic runs instead.
                    SwapActionSettings settings = GetSwapAction(teamHelp, target);
                    // With a target, facing follows which side of it the hero is on: a target at X
                    // 300 with the hero at X 100 gives facingRight true.
                    bool facingRight = target == null ? IsFacingRight : Position.X < target.Position.X;
                    // A settings entry whose State is Idle counts as "no assist action configured"
                    // and falls through to the carry-over logic.
                    if (settings != null && settings.State != PlayerState.Idle)
                    {
                        switch (teamHelp)
                        {
                            // Special charges the incoming hero itself, passing true. The assist
                            // types below charge the outgoing hero, passing false. If the charge
                            // fails the method returns with no state change at all.
                            case TeamHelp.Special:
                                if (!TryConsumeEnergy(settings.EnergyCost, true))
                                {
                                    Assert.Throw(false, "Missing energy cost check for team swap " + teamHelp.ToString() + ".");
                                    _log.Error("Error consuming special attack energy cost from assisting hero.");
                                    return;
                                }
                                break;

                            // TeamSwap and TeamSpecial have no case here, so no energy is consumed
                            // for them in this switch.
                            case TeamHelp.ComboAttack:
                            case TeamHelp.PowerAttack:
                            case TeamHelp.Defense:
                            case TeamHelp.Launcher:
                                if (!oldHero.TryConsumeEnergy(settings.EnergyCost, false))
                                {

                                    Assert.Throw(false, "Missing energy cost check for team swap " + teamHelp.ToString() + ".");
                                    _log.Error("Error consuming energy cost to call in secondary hero for assistance.");
                                    return;
                                }
                                break;
                        }

                        // The configured offset assumes facing right and is mirrored on X
                        // otherwise. An offset of (40, 0, 10) facing left becomes (-40, 0, 10).
                        Vector3 offset = settings.Offset;
                        if (!facingRight)
                            offset.X = -offset.X;

                        //If targtted, face the enemy and move behind (by offset) depending on orientation (above or below)
                        if (target == null)
                            HorizontalFlipped = oldHero.HorizontalFlipped;
                        else
                            Face(target);

                        Vector3 spawnPosition = Vector3.Zero;

                        switch (settings.RelativeTo)
                        {
                            // Without a target, ToTarget spawns at the outgoing hero. With a
                            // target it uses the target's team-swap position.
                            case SwapActionSettings.SpawnRelative.ToTarget:
                                spawnPosition = target == null ? oldHero.Position : target.TeamSwapTargetPosition;
                                if (target != null)
                                {
                                    // The two branches separate the heroes on Y by at least 0.01.
                                    // On the active player object the outgoing hero is moved so
                                    // its Y is below the spawn Y. Otherwise the spawn Y is pushed
                                    // below the outgoing hero's Y. The offset added afterwards can
                                    // still change the final order.
                                    if (IsActivePlayerObject)
                                    {
                                        if (spawnPosition.Y <= oldHero.Position.Y)
                                            oldHero.Position = oldHero.Position.WithY(spawnPosition.Y - 0.01f);
                                    }
                                    else
                                    {
                                        if (spawnPosition.Y >= oldHero.Position.Y)
                                            spawnPosition = spawnPosition.WithY(oldHero.Position.Y - 0.01f);
                                    }
                                }
                                break;

                            case SwapActionSettings.SpawnRelative.ToCurrentHero:
                                spawnPosition = oldHero.Position;
                                break;

                            case SwapActionSettings.SpawnRelative.ToCameraCenter:
                                // Uses the active scene's camera centre, converted to a 3D
                                // position.
                                spawnPosition = Paris.Engine.Scene.Scene2d.Active.CurrentCamera.CenterPos.ToVector3();
                                break;
                        }

                        spawnPosition += offset;

                        // Clamps negative Y to zero, so a spawn Y of -12 after the offset becomes
                        // 0.
                        spawnPosition = spawnPosition.WithY(Math.Max(0, spawnPosition.Y));

                        //spawn heros with fixed height above ground/air
                        IsFlying = settings.InFlight && CurrentCharacterInfo.Flying;
                        // The direction hint points from the spawn point toward the outgoing hero
                        // and is normalised. When the two points coincide it is null, so the wall
                        // search gets no direction.
                        Vector2? forward = oldHero.Position2D - spawnPosition.ToVector2();
                        if (forward.Value.LengthSquared() > 0)
                            forward = forward.Value.NormalizedOrZero();
                        else
                            forward = null;
                        // The wall search receives IsFlying, which must be set just above so
                        // flying assists are placed at flight height.
                        Position = BodyComponent.FindPositionOutsideWalls3D(spawnPosition, forward, IsFlying);
                        // Set after the wall search so the intermediate position matches the
                        // adjusted position, not the raw spawn point.
                        BodyComponent.IntermediatePosition = Position;
                        //Gain a velocity to gettin through the level
                        float dir = IsFacingRight ? 1.0f : -1.0f;
                        BodyComponent.Displacement.Speed = new Vector3(settings.ActionStartSpeed.Speed * dir, 0.0f, 0.0f);
                        BodyComponent.Displacement.Acceleration = BodyComponent.Displacement.Acceleration.WithX(settings.ActionStartSpeed.Acceleration);
                        BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.MaxSpeed.WithX(settings.ActionStartSpeed.MaxSpeed * dir);

                        // TeamSpecial bypasses state selection and starts the special with the
                        // team-up bonus flag, returning whatever StartSpecial decided.
                        if (teamHelp == TeamHelp.TeamSpecial)
                        {
                            StartSpecial(true);
                            return;
                        }

                        // Passes through the virtual hook, which in this class returns the
                        // configured state unchanged.
                        PlayerState state = GetActivatedState(settings.State);

                        // A ground grab chosen while airborne becomes the air grab, but only for
                        // characters that can air-grab.
                        if (state == PlayerState.GrabAntic && !IsOnGround && CurrentCharacterInfo.CanAirGrab)
                            state = PlayerState.AirGrabAntic;

                        // Stored only once an assist actually proceeds, so code running in the
                        // entered state can read the settings that caused it.
                        _currentTeamSwapSettings = settings;

                        // A positive delay parks the target state in _nextState with the timer in
                        // _delayActivationTimer and enters DelayedActivation. A delay of 0 or less
                        // changes state immediately.
                        if (settings.Delay > 0)
                        {
                            _delayActivationTimer = settings.Delay;
                            _nextState = state;
                            _fsm.ChangeState((int)PlayerState.DelayedActivation);
                        }
                        else
                        {
                            _fsm.ChangeState((byte)state);
                        }
                        return;
                    }
                }
                else
                {
                    PlayerInfo.Controller?.SetRumble(RumbleLevel.Light, 0.3f);
                }

                // Facing follows the input direction's X sign. Zero input leaves the current
                // facing and _lastMovementFlip untouched.
                flip = Math.Sign(GetDirection().X);
                if (flip != 0)
                    _lastMovementFlip = HorizontalFlipped = flip < 0;

                // The carry-over checks run in priority order: attack, then jump, then airborne,
                // then sprint, walk and idle. An attack started in the air resumes as Falling,
                // with _heroSwapAttacked marking that an attack was carried over.
                if (oldHero.WasAttackingBeforeSwap || ShouldAttack())
                {
                    _heroSwapAttacked = true;

                    if (oldHero.WasInAirBeforeSwap)
                        _fsm.ChangeState((int)PlayerState.Falling);
                    else
                        _fsm.ChangeState((int)PlayerState.AttackingGround);
                    return;
                }
                else if (oldHero.WasJumpingBeforeSwap || (IsOnGround && ShouldJump()))
                {
                    _fsm.ChangeState((int)PlayerState.Jumping);
                    return;
                }
                else if (oldHero.WasInAirBeforeSwap)
                {
                    _fsm.ChangeState((int)PlayerState.Falling);
                    return;
                }
                else if (oldHero.WasSpritingBeforeSwap)
                {
                    _fsm.ChangeState((int)PlayerState.Running);
                    return;
                }
                else if (oldHero.WasWalkingBeforeSwap)
                {
                    _fsm.ChangeState((int)PlayerState.Walking);
                    return;
                }
                else if (oldHero.WasIdleBeforeSwap)
                {
                    _fsm.ChangeState((int)PlayerState.Idle);
                    return;
                }
            }

            //Special states containing setup actions
            //Start PlayerState.Falling if hero fall from upper floor (i.e. falling from above pit)
            if (Position.Z > BodyComponent.FloorHeight)
            {
                // Reached when there is no outgoing hero, or when none of its recorded activities
                // matched. A hero above its floor height starts falling.
                _fsm.ChangeState((int)PlayerState.Falling);
                return;
            }

            // Default when the hero is on or below its floor height.
            _fsm.ChangeState((int)PlayerState.Idle);
        }

        /// <summary>
        /// Maps a team help type to the current character's configured settings. TeamSwap returns
        /// null without a target, and the default case asserts before falling back to the on-ground
        /// swap action.
        /// </summary>
        public SwapActionSettings GetSwapAction(TeamHelp teamHelp, Enemy target)
        {
            switch (teamHelp)
            {
                case TeamHelp.TeamSwap:
                    if (target == null)
                        return null;
                    Actor2d actor = (Actor2d)target ?? SecondaryPlayer;
                    // "In the air" means height above the floor, ignoring pits, is over half of
                    // FlightFloorOffset. With an offset of 100, a target 60 above its floor gets
                    // InAirSwapAction and one 40 above gets OnGroundSwapAction.
                    if (actor != null && actor.Position.Z - actor.BodyComponent.FloorHeightIgnoringPits > GameSettings.Singleton.FlightFloorOffset * 0.5f)
                        return CurrentCharacterInfo.InAirSwapAction;
                    else
                        return CurrentCharacterInfo.OnGroundSwapAction;

                case TeamHelp.Launcher:
                    return CurrentCharacterInfo.TeamHelpLauncherAction;

                case TeamHelp.ComboAttack:
                    // The in-air combo variant is considered only when it is configured (its State
                    // is not Idle), using the same half-offset height test as TeamSwap.
                    if (CurrentCharacterInfo.TeamHelpAttackInAirAction.State != PlayerState.Idle)
                    {
                        Actor2d actorCA = (Actor2d)target ?? SecondaryPlayer;
                        bool Z = actorCA.Position.Z - actorCA.BodyComponent.FloorHeightIgnoringPits > GameSettings.Singleton.FlightFloorOffset * 0.5f;
                        if (Z)
                            return CurrentCharacterInfo.TeamHelpAttackInAirAction;
                    }
                    return CurrentCharacterInfo.TeamHelpAttackAction;

                case TeamHelp.PowerAttack:
                    return CurrentCharacterInfo.TeamHelpPowerAttackAction;

                case TeamHelp.Defense:
                    return CurrentCharacterInfo.TeamHelpDefenseAction;

                // Special and TeamSpecial share one settings entry; they differ only in how
                // SelectActivatedState charges and starts them.
                case TeamHelp.Special:
                case TeamHelp.TeamSpecial:
                    return CurrentCharacterInfo.TeamHelpSpecialAttackAction;

                default:
                    Assert.Throw(false, "Unsupported team help.");
                    return CurrentCharacterInfo.OnGroundSwapAction;
            }

        }

        /// <summary>
        /// Virtual hook; this version returns the configured state unchanged.
        /// </summary>
        protected virtual PlayerState GetActivatedState(PlayerState state)
        {
            return state;
        }

        /// <summary>
        /// HandleMovement returning true means movement happened this frame. The current-state
        /// checks avoid calling ChangeState for a state that is already active. When canGoIdle is
        /// false, no movement leaves the state as it is.
        /// </summary>
        protected virtual void SelectMovementState(float deltaTime, bool canGoIdle = true)
        {
            if (HandleMovement(deltaTime))
            {
                if (_fsm.CurrentState != (int)PlayerState.Walking)
                {
                    _fsm.ChangeState((int)PlayerState.Walking);
                }
            }
            else if (canGoIdle && _fsm.CurrentState != (int)PlayerState.Idle)
            {
                _fsm.ChangeState((int)PlayerState.Idle);
            }
        }

        public void ForceIdle()
        {
            _fsm.ChangeState((int)PlayerState.Idle);
        }

        /// <summary>
        /// Does a dodge or roundoff (if lateral)
        /// </summary>
        public void DoDodgeOrRoundoff(Vector2 dir)
        {
            // dirX is the facing sign, inverted while turning around. Input that is mostly
            // horizontal and points the same way as the facing flips the hero before the dodge
            // starts. Facing right with input (1, 0.2) flips; input (0.1, 1) or zero input does
            // not.
            int dirX = IsTurningAround ? -HorizontalValue : HorizontalValue;
            if (dir.LengthSquared() > 0 && Math.Abs(dir.X) >= Math.Abs(dir.Y) && Math.Sign(dir.X) == dirX)
            {
                HorizontalFlipped = !HorizontalFlipped;
            }
            _fsm.ChangeState((int)PlayerState.StartDodging);
        }

        public virtual void OnStartIdle()
        {
            // Entering Idle straight from BlockKnockdown plays the block end animation; other
            // entries do nothing here.
            if (_fsm.PreviousState == (int)PlayerState.BlockKnockdown)
            {
                PlayAnimation(CurrentCharacterInfo.BlockEndAnim.ID, false);
                return;
            }
        }

        public override void StartWalking()
        {
            // Without a start animation the walk loop plays directly. Otherwise the start
            // animation plays unless the walk or walk-start animation is already running, so
            // re-entering Walking mid-walk does not restart it.
            if (CurrentCharacterInfo.WalkStartAnimation.IsEmpty)
            {
                PlayAnimation(CurrentCharacterInfo.WalkAnimation.ID);
            }
            else
            {
                if (Animator.CurrentAnimationName != CurrentCharacterInfo.WalkAnimation.ID
                    && Animator.CurrentAnimationName != CurrentCharacterInfo.WalkStartAnimation.ID)
                {
                    PlayAnimation(CurrentCharacterInfo.WalkStartAnimation.ID);
                }
            }
        }

        public override void UpdateWalking()
        {
            // Swaps to the walk loop once the start animation has finished. The name check stops
            // the loop from being replayed every frame after it finishes.
            if (Animator.Finished && Animator.CurrentAnimationName != CurrentCharacterInfo.WalkAnimation.ID)
            {
                PlayAnimation(CurrentCharacterInfo.WalkAnimation.ID);
            }
        }

        public override void StartRunning()
        {
            if (CurrentCharacterInfo.WalkStartAnimation.IsEmpty)
            {
                PlayAnimation(CurrentCharacterInfo.RunAnimation.ID);
            }
            else
            {
                // Same pattern as walking: the run start animation is not replayed while the run
                // or run-start animation is already current.
                if (Animator.CurrentAnimationName != CurrentCharacterInfo.RunAnimation.ID
                    && Animator.CurrentAnimationName != CurrentCharacterInfo.RunStartAnimation.ID)
                {
                    PlayAnimation(CurrentCharacterInfo.RunStartAnimation.ID);
                }
            }
        }

        public override void UpdateRunning()
        {
            // Switches to the run loop once the current animation has finished, unless the loop is
            // already playing.
            if (Animator.Finished && Animator.CurrentAnimationName != CurrentCharacterInfo.RunAnimation.ID)
            {
                PlayAnimation(CurrentCharacterInfo.RunAnimation.ID);
            }
        }

        /// <summary>
        /// Checks in a fixed priority order: hero swap, dodge or block, rise attack, launch,
        /// falling, jump, attack, power, special and heavy attacks. Only when no branch returns
        /// does movement pick Walking or Idle.
        /// </summary>
        public void CheckIdleInputs(float deltaTime, bool canGoIdle = false)
        {
            if (CheckHeroSwap())
                return;
            if (ShouldDodgeBlockParry())
            {
                // The character's defense type decides the response: Dodge characters dodge or
                // roundoff along the input direction, and all others enter BlockKnockdown.
                if (CurrentCharacterInfo.Defense == DefenseType.Dodge)
                {
                    Vector2 dir = GetDirection();
                    DoDodgeOrRoundoff(dir);
                    return;
                }
                else
                {
                    _fsm.ChangeState((int)PlayerState.BlockKnockdown);
                    return;
                }
            }
            else if (ShouldRiseAttack())
            {
                this._fsm.ChangeState((int)PlayerState.WakeUpAttack);
                return;
            }
            else if (ShouldLaunch())
            {
                this._fsm.ChangeState((int)PlayerState.LaunchAttack);
                return;
            }
            else if (!IsFrozen && !IsOnGround)
            {
                // Leaving the ground without being frozen starts Falling before any jump or attack
                // input is considered.
                _fsm.ChangeState((int)PlayerState.Falling);
                return;
            }
            else if (ShouldJump())
            {
                _fsm.ChangeState((int)PlayerState.Jumping);
                return;
            }
            else if (ShouldAttack())
            {
                // A successful start resets the combo step to 0. If TryStartAttack fails, the
                // else-if chain skips the power, special and heavy checks and falls through to
                // movement.
                PlayerAttackStats attack = GetStandardAttack(_currentAttackStep);
                if (TryStartAttack(attack))
                {
                    _currentAttackStep = 0;
                    _fsm.ChangeState((int)PlayerState.AttackingGround);
                    return;
                }
            }

            else if (CheckPowerAttack())
                return;

            else if (CheckSpecialAttack())
                return;

            else if (CheckHeavyAttack(deltaTime))
                return;

            else if (ShouldHeavyAttack() && _fsm.HasChanged)
                return;

            // Reached when no branch above returned, including a failed standard attack start.
            SelectMovementState(deltaTime, canGoIdle);
        }

        /// <summary>
        /// Input only counts with authority and when not KO or frozen. By default attacking is
        /// allowed in Recovery or Idle, or whenever the current damage info is missing or has
        /// already hit. With inRecoveryOnly, only Recovery is allowed.
        /// </summary>
        protected bool CheckAttackInput(ActionBackBuffers backBuffer, bool inRecoveryOnly = false)
        {
            if (!HasAuthority || IsKO)
                return false;

            bool canAttack = inRecoveryOnly
                ? CurrentAttackPhase == AttackPhase.Recovery
                : (CurrentAttackPhase == AttackPhase.Recovery || CurrentAttackPhase == AttackPhase.Idle || CurrentAttackDamageInfo?.HasHit != false);

            if (!IsFrozen && canAttack)
            {
                if (IsBackBufferActive(backBuffer))
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Play a hit animation
        /// </summary>
        private void PlayRandomHitstunAnim()
        {
            PlayAnimation("Hitstun", false);
        }

        /// <summary>
        /// Applies only to the active player object. An active TeamSwap buffer makes this return
        /// false, so a pending swap takes priority over a power attack.
        /// </summary>
        protected virtual bool CheckPowerAttack(bool inRecoveryOnly = false)
        {
            if (!IsActivePlayerObject)
                return false;

            if (IsBackBufferActive(ActionBackBuffers.TeamSwap, false)) return false;

            if (CheckAttackInput(ActionBackBuffers.PowerAttack, inRecoveryOnly))
            {
                // Characters with ammo use the ammo power attack; a failed start returns false
                // without trying the grab branches. The list index cycles with the step: with 3
                // entries, step 4 uses entry 1.
                if (MaxAmmo > 0)
                {
                    if (TryStartPowerAttack(PowerAttackList[_currentPowerAttackStep % PowerAttackList.Count]))
                    {
                        _fsm.ChangeState(PowerAttackState);
                        return true;
                    }
                    return false;
                }
                else if (IsOnGround && CurrentCharacterInfo.CanGrab)
                {
                    if (TryConsumeEnergy(CurrentCharacterInfo.GrabEneryCost))
                    {
                        _fsm.ChangeState((int)PlayerState.GrabAntic);
                        return true;
                    }
                    return false;
                }
                else if (!IsOnGround && CurrentCharacterInfo.CanAirGrab)
                {
                    if (TryConsumeEnergy(CurrentCharacterInfo.GrabEneryCost))
                    {
                        _fsm.ChangeState((int)PlayerState.InAirGrabAntic);
                        return true;
                    }
                    return false;
                }
                else if (TryStartAttack(PowerAttackList[_currentPowerAttackStep % PowerAttackList.Count]))
                {
                    _fsm.ChangeState(PowerAttackState);
                    return true;
                }
            }
            return false;
        }

        protected virtual bool CheckSpecialAttack(bool inRecoveryOnly = false)
        {
            // Also defers to a pending TeamSwap buffer. WasSpecialAlreadyReleased keeps a special
            // input from being acted on again.
            if (IsBackBufferActive(ActionBackBuffers.TeamSwap, false)) return false;

            if (false == WasSpecialAlreadyReleased && CheckAttackInput(ActionBackBuffers.SpecialAttack, inRecoveryOnly))
            {
                // When a team-up is ready, this only broadcasts a team-up request and reports
                // true; no special is started in this call.
                if (_isSpecialReadyForTeamUp && CanSpecialTeamUp)
                {
                    SendMessageAll((int)MessageTypes.SpecialRequestTeamUpBonus, new PlayerNetworkMessageExtraInfo()
                    {
                        PlayerInfo = PlayerInfo
                    }
                    , true, true);
                    return true;
                }
                else
                {
                    return StartSpecial(false);
                }
            }
            return false;
        }

        /// <summary>
        /// Starts the special attack. Only a solo special broadcasts SpecialRequest. The bonus flag
        /// is stored in every case before entering SpecialAttackState. Returns false with no state
        /// change when the attack cannot start.
        /// </summary>
        public bool StartSpecial(bool teamUpBonus)
        {
            if (TryStartAttack(_specialAttack, true))
            {
                if (!teamUpBonus)
                {
                    SendMessageAll((int)MessageTypes.SpecialRequest, new PlayerNetworkMessageExtraInfo()
                    {
                        PlayerInfo = PlayerInfo
                    }
                    , true, true);
                }

                _hasSpecialTeamUpBonus = teamUpBonus;

                _fsm.ChangeState(SpecialAttackState);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Undoes horizontal movement that stepped from non-pit ground onto a pit, keeping the
        /// height. Moving from (10, 5) on solid ground to (12, 5) on a pit restores X 10 and Y 5
        /// with the current Z.
        /// </summary>
        public void PreventPitFalloff()
        {
            Vector2 previousPosition = BodyComponent.PreviousPosition.ToVector2();
            Vector2 currentPosition = BodyComponent.Position.ToVector2();
            if (currentPosition - previousPosition != Vector2.Zero
                && Scene.Playfield.GetHeightAtPos(currentPosition).Flag.HasFlag(PlayfieldFlag.Pit)
                && !Scene.Playfield.GetHeightAtPos(previousPosition).Flag.HasFlag(PlayfieldFlag.Pit))
            {
                BodyComponent.Position = new Vector3(
                    BodyComponent.PreviousPosition.X,
                    BodyComponent.PreviousPosition.Y,
                    BodyComponent.Position.Z);
            }
        }

        /// <summary>
        /// When an attack that started in the air lands, this switches to the ground version of the
        /// attack animation at a matching time, so the attack continues instead of restarting.
        /// </summary>
        protected void CheckAttackChangeOnLanding()
        {
            //Eval whether the landing needs a special animation loop.
            if (!HasAuthority)
                return;
            if (!IsOnGround)
                return;
            if (!AttackStartedInAir)
                return;

            string prevAnim = Animator.CurrentAnimationName;
            AttackPhase attackPhase = CurrentAttackPhase;

            // The alternate flag is true for odd counters: a counter of 1 gives (0 % 2 == 0),
            // which is true, and 2 gives false. A counter of 0 gives -1 % 2, which is -1 in C#, so
            // false.
            AttackAnimationInfo animInfo = GetAttackAnimationInfo(GetAttackAnimator(CurrentAttack), CurrentAttack, GetAttackAnimationFlags(AttackStartedInMovement, !IsOnGround, (AttackAlternateCounter - 1) % 2 == 0));
            string nextAnim = prevAnim;

            // Attack phase prefers the attack animation and Recovery the recovery animation. Any
            // other case, or a missing name, falls back to the loop animation if one exists;
            // otherwise the animation stays the same.
            if (attackPhase == AttackPhase.Attack
                && !string.IsNullOrEmpty(animInfo.AttackAnim))
            {
                nextAnim = animInfo.AttackAnim;
            }
            else if (attackPhase == AttackPhase.Recovery
                && !string.IsNullOrEmpty(animInfo.AttackAnimRecovery))
            {
                nextAnim = animInfo.AttackAnimRecovery;
            }
            else
            {
                if (!string.IsNullOrEmpty(animInfo.AttackAnimLoop))
                {
                    nextAnim = animInfo.AttackAnimLoop;
                }
            }

            //This bool just prevents unecessary checking in update.
            AttackStartedInAir = false;

            //No change, skip this. also skip if there's been no valid change to make.
            if ((prevAnim == nextAnim) || !Animator.AnimationData.AnimationIndexesByName.TryGetValue(nextAnim, out int NextAnimIndex))
                return;

            // Reached only when the animation actually changes and its name is indexed.
            // AttackStartedInAir is already false, so this does not run again on later frames.
            Animator2dData.Animation nextAnimData = Animator.AnimationData.Animations[NextAnimIndex];
            float nextTime = 0;
            float nextGlobalTime = 0;
            int nextFrameIndex = 0;

            // -1 marks that no matching reaction frame was found.
            float reactionTime = -1;
            int reactionFrameIndex = -1;
            // Walks every frame, accumulating each frame's start time; the last matching reaction
            // message wins. After the loop, nextTime holds the new animation's total duration.
            foreach (Animator2dData.Frame frame in nextAnimData.Frames)
            {
                foreach (AnimationMessage msg in frame.Messages)
                {
                    if (msg is AnimationCustomMessage cmsg)
                    {
                        if (cmsg.Type == CustomMessageTypes.Reaction)
                        {
                            var rdata = cmsg.GetData<CombatReactionAnimationMessageData>();

                            //Basic case --- normal attack message only visible if we're in an attack
                            if ((attackPhase != AttackPhase.Recovery) && (rdata.ReactionState == CombatReactionAnimationMessageData.Reaction.Normal))
                            {
                                reactionTime = nextTime;
                                reactionFrameIndex = nextFrameIndex;
                            }
                            //end of attack --- end of active frames message only visible if we're in recovery.
                            else if ((attackPhase == AttackPhase.Recovery) && (rdata.ReactionState == CombatReactionAnimationMessageData.Reaction.End))
                            {
                                reactionTime = nextTime;
                                reactionFrameIndex = nextFrameIndex;
                            }
                        }
                    }
                }
                nextFrameIndex++;
                nextTime += frame.Duration;
            }

            //Get our global time to see if we're basically looping this anim
            float nextRecoveryStart = Animator.TryGetAnimationByName(prevAnim, out var prevInd) ? Animator.GetAnimationDuration(prevInd) : 0;

            // Animations whose durations differ by less than 0.02 are treated as matching, and the
            // current position is copied over exactly. For example, two 0.5 s animations keep the
            // same frame and time.
            if (Math.Abs(nextTime - nextRecoveryStart) < 0.02)
            {
                Animator.GetExactTimeInAnimation(ref nextTime, ref nextFrameIndex, ref nextGlobalTime);
            }
            else if (reactionFrameIndex >= 0)
            {
                nextFrameIndex = reactionFrameIndex;
                nextTime = reactionTime;
            }
            else
            {
                nextFrameIndex = Animator.CurrentAnimationFrameCount;
                nextTime = Animator.CurrentAnimationDuration;
            }

            // The name change and the time seek happen with animation and audio messages switched
            // off; both are switched back on at the end.
            Animator.EnableAnimationMessages = false;
            Animator.AudioMessageEnabled = false;
            Animator.CurrentAnimationName = nextAnim;

            //I don't know exactly why... but on a same-frame attack transition, we need to be doing this to input data in the object the same way we would from a dynamic object control. (or things break.)
            float dir = GetDirection().X;
            if (dir != 0)
            {
                HorizontalFlipped = dir < 0;
            }



            // Applied after the name change, because setting the name selects the animation that
            // this time refers to.
            Animator.SetExactTimeInAnimation(nextTime, nextFrameIndex, nextGlobalTime);

            // Writes back the phase captured before the switch, so the attack keeps the phase it
            // had.
            CurrentAttackPhase = attackPhase;

            Animator.EnableAnimationMessages = true;
            Animator.AudioMessageEnabled = true;
        }

        #endregion Hero Specific Function

        #region Generic Override Function

        /// <summary>
        /// Returns false with no effect without authority or while the IMMORTLE cheat is active.
        /// Energy drain applies to any extended damage info, even when the hit does not land.
        /// </summary>
        public override bool Hurt(DamageInfo damageInfo)
        {
            if (!HasAuthority || CheatManager.Singleton.IsActive(CheatFlag.IMMORTLE))
                return false;

            bool hit = base.Hurt(damageInfo);

            if (damageInfo is DamageInfoEx exdmg)
            {
                Energy -= exdmg.Attack.EnergyDrain;
            }
            // A landed hit clears combo points and sends the cleared value over the network. The
            // rumble is stronger when the hit leaves the hero knocked down or dead.
            if (hit)
            {
                //Clears player combo points if they are hit
                ComboPoints = 0;
                NetworkManagerBase.Singleton.PacketMan.Write((byte)GamePacketType.UpdatePlayerInfo, new PacketUpdatePlayerInfo.UpdatePlayerInfo(PlayerInfo, PlayerInfoToUpdate.ComboPoints));

                if (IsInStateKnockdown || IsDead)
                {
                    PlayerInfo.Controller?.SetRumble(RumbleLevel.Medium, 0.3f);
                }
                else
                {
                    PlayerInfo.Controller?.SetRumble(RumbleLevel.Light, 0.3f);
                }
            }
            return hit;
        }

        /// <summary>What the hero loses can come back: the refill climbs back toward the HP it had (HPToRecover); a knocked-out hero has none to recover.</summary>
        public override void HurtDirect(int damage)
        {
            // With HPToRecover 0 and HP 80, 30 damage leaves HP 50 and HPToRecover 80. A further
            // 20 damage leaves HP 30 and keeps HPToRecover at 80.
            int hpBefore = HP;
            base.HurtDirect(damage);
            if (CurrentHeroInfo != null)
                CurrentHeroInfo.HPToRecover = HP > 0 ? Math.Max(CurrentHeroInfo.HPToRecover, hpBefore) : 0;
        }
        /// <summary>
        /// Increases character health
        /// </summary>
        /// <param name="amountRequested">amount to Heal the actor. Zero or negative values heal to maxHP when maxHealIfNegativeRequested is set.</param>
        /// <param name="maxHealIfNegativeRequested">False to disable healing to maxHP for zero or negative amounts</param>
        /// <param name="inactive">True to apply the heal to the hero out of focus</param>
        /// <returns>True if something going to be healed</returns>
        public bool Heal(int amountRequested, bool maxHealIfNegativeRequested, bool inactive = false)
        {
            // inactive heals the secondary hero's data instead of the current one's.
            GamePlayerHeroInfo data = inactive ? SecondaryHeroInfo : CurrentHeroInfo;
            int clampedHealValue = data.MaxHP - data.HP;

            // With MaxHP 100 and HP 70, a request of 50 heals 30. A request of 0 heals 30 when
            // maxHealIfNegativeRequested is set, and 0 when it is not.
            int healValue = maxHealIfNegativeRequested && amountRequested <= 0 ? clampedHealValue : Math.Min(clampedHealValue, amountRequested);

            // A dead active hero is moved to its climb-out position, pushed out of walls and given
            // 1 of invulnerability. A dead inactive one is deactivated.
            if (IsDead && healValue > 0) // heal but don't revive other hero & correctly revive the dead hero
            {
                if (IsActiveHero)
                {
                    TeleportToClimbOutPosition();
                    RepositionOutsideWalls();
                    DamageTaker.StartInvulnerability(1);
                }
                else
                {
                    Active = false;
                }
            }

            data.HP += healValue;
            if (healValue > 0)
            {
                // Only the authority side forces a network sync after a real heal.
                ForceNetworkSync = HasAuthority;
            }

            return healValue > 0;
        }

        /// <summary>
        /// Increases character health
        /// </summary>
        /// <param name="amount">amount to Heal the actor</param>
        public override bool Heal(int amount)
        {
            // Passes false, so a zero amount heals nothing through this overload.
            return Heal(amount, false);
        }

        public void StartHeavySwing()
        {
            _fsm.ChangeState((int)PlayerState.AttackingHeavy);
        }

        public void StartSprint()
        {
            _fsm.ChangeState((int)PlayerState.Running);
        }

        public virtual bool InGrabState()
        {
            // Covers ground and air grabs, both successful and unsuccessful.
            return _fsm.IsInState((int)PlayerState.Grabbing)
                || _fsm.IsInState((int)PlayerState.GrabUnsuccess)
                || _fsm.IsInState((int)PlayerState.InAirGrabbing)
                || _fsm.IsInState((int)PlayerState.InAirGrabUnsuccess);
        }

        public override void StopGrab(StopGrabReason reason)
        {
            // Does nothing outside the grab states, including skipping the base StopGrab.
            if (InGrabState())
            {
                if (GrabTarget != null)
                {
                    // The victim's vertical flip is reset on every stop.
                    GrabTarget.Animator.VerticalFlipped = false;

                    // Only an interrupted victim or simultaneous-grab arbitration aborts the grab.
                    // The victim is remembered for replication, and any running attack is stopped
                    // before entering the abort state.
                    if (reason == StopGrabReason.VictimInterrupted
                         || reason == StopGrabReason.SimultaneousGrabArbitration)
                    {
                        if (GrabTarget != null)
                        {
                            _grabAbortTarget = GrabTarget;
                            ReplicationPlayer.ReplicateGrabAbortTarget = CanReplicate;

                            if (CurrentAttackPhase != AttackPhase.Idle)
                            {
                                StopAttack();
                            }
                            _fsm.ChangeState(GrabAbortState);
                        }
                    }
                }
                base.StopGrab(reason);
            }
        }

        /// <summary>
        /// Restarts the button timer along with the new reaction duration.
        /// </summary>
        public void SetupGrabReaction(float duration)
        {
            _grabReactionDuration = duration;
            _grabReactionButtonTimer = 0f;
        }

        public void FinishGrabReaction()
        {
        }

        public override void StartGrabReaction(Character attacker)
        {
            base.StartGrabReaction(attacker);
            StartGrabReaction();
        }

        /// <summary>
        /// Only the authority side counts the reaction timers down and up.
        /// </summary>
        public override void UpdateGrabReaction(float deltaTime, bool keepOwnPlayfieldPassiveSpeed = false)
        {
            base.UpdateGrabReaction(deltaTime, keepOwnPlayfieldPassiveSpeed);

            if (HasAuthority)
            {
                _grabReactionDuration -= deltaTime;
                _grabReactionButtonTimer += deltaTime;
            }
        }

        /// <summary>
        /// With reaction authority, an interrupted or vanished attacker sends the hero to Idle.
        /// Grab recovery starts in every case, even outside the reaction or thrown states.
        /// </summary>
        public override void StopGrabReaction(StopGrabReason reason)
        {
            if (_fsm.IsInState((int)PlayerState.GrabReaction) || IsInStateThrown)
            {
                if (HasReactionAuthority)
                {
                    if (reason == StopGrabReason.AttackerInterrupted
                        || reason == StopGrabReason.AttackerDisappeared)
                    {
                        _fsm.ChangeState((int)PlayerState.Idle);
                    }
                }
                base.StopGrabReaction(reason);
            }

            StartGrabRecovery();
        }

        /// <summary>
        /// Recovery length comes from the character info; StopGrabRecovery clears both fields.
        /// </summary>
        public void StartGrabRecovery()
        {
            _grabRecoveryTimer = CurrentCharacterInfo.GrabRecovery;
            IsInGrabRecovery = true;
        }

        public void StopGrabRecovery()
        {
            _grabRecoveryTimer = 0f;
            IsInGrabRecovery = false;
        }

        /// <summary>
        /// Stores the first active, playing cutscene that can send a cutscene lock. If none
        /// qualifies, it is cleared to null.
        /// </summary>
        public void DetectCutsceneLock()
        {
            ICutsceneController cutsceneController;
            foreach (GameObject2d obj in Paris.Engine.Scene.Scene2d.Active.GetGameObjectsOfType<ICutsceneController>())
            {
                cutsceneController = (ICutsceneController)obj;
                if (cutsceneController.GameObject.Active &&
                    cutsceneController.IsPlaying && cutsceneController.CanSendCutsceneLock)
                {
                    _currentCutscene = cutsceneController;
                    return;
                }
            }
            _currentCutscene = null;
        }

        /// <summary>
        /// The base throw setup runs before the state change.
        /// </summary>
        public override void StartThrown(Character instigator, Vector3 startPosition, float dir, Impulse horizontalImpulse, Impulse verticalImpulse, Vector2 impulseFactors, Impulse depthImpulse, DamageInfoEx throwDamage)
        {
            base.StartThrown(instigator, startPosition, dir, horizontalImpulse, verticalImpulse, impulseFactors, depthImpulse, throwDamage);

            _fsm.ChangeState((int)PlayerState.Thrown);
        }

        /// <summary>
        /// Without a stagger animation it returns false and keeps the current state.
        /// </summary>
        public override bool StartStagger(Character staggerInstigator = null)
        {
            if (StaggerAnim.IsEmpty)
            {
                return false;
            }

            StartStaggerShake();

            _fsm.ChangeState((int)PlayerState.Stagger);
            return true;
        }

        public void CheckChangeDirection()
        {
            Vector2 dir = GetDirection();
            // A purely vertical direction (X of 0) keeps the current facing.
            if (dir.Length() > 0.0f && dir.X != 0)
            {
                HorizontalFlipped = dir.X < 0.0f;
            }
        }
        #endregion Generic Override Function

        /// <summary>
        /// Remembers the parried enemy, or a projectile's enemy owner, as the team-swap target.
        /// Other instigators leave the previous target. With authority, the combo step resets and
        /// the parry state starts.
        /// </summary>
        public override void OnAttackParry(DamageInfoEx attackInfo, AttackResult attackResult)
        {
            base.OnAttackParry(attackInfo, attackResult);

            if (attackResult.Instigator is Enemy enemy)
            {
                TeamSwapTarget = enemy;
            }
            else if (attackResult.Instigator is Projectile projectile)
            {
                if (projectile.Owner is Enemy ownerEnemy)
                {
                    TeamSwapTarget = ownerEnemy;
                }
            }
            if (HasAuthority)
            {
                _currentAttackStep = 0;
                _fsm.ChangeState(ParryState);
            }
        }
    }

}
