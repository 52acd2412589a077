/*
 * Turns controller input into movement and combat decisions for a player hero, and reacts to the
 * results of attacks it gives and takes. Each frame UpdateBackBuffers counts down one float timer
 * per ActionBackBuffers slot and re-arms a slot when its button is newly pressed. The Should*
 * queries can then accept a press that came a little before the state that uses it, and a query
 * that clears the slot consumes the press for every later reader. GetDirection feeds
 * HandleMovement, which sets facing, acceleration and max speed on BodyComponent, and GetDirection
 * also steers scripted room exits. OnAttackOutcome and ProcessAttackResult switch the state
 * machine based on hit results, and SetupAttacks rebuilds the attack lists from
 * CurrentCharacterInfo.
 */
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Cutscenes;
using Paris.Engine.Data;
using Paris.Engine.Damage;
using Paris.Engine.GameObject;
using Paris.Engine.Gameplay;
using Paris.Engine.Helper;
using Paris.Engine.Input;
using Paris.Engine.Physic;
using Paris.Engine.Scene;
using Paris.Engine.Stages;
using Paris.Engine.Utilities;
using Paris.Game;
using Paris.Game.Attacks;
using Paris.Game.Combat;
using Paris.Game.Controller;
using Paris.Game.Damage;
using Paris.Game.Data;
using Paris.Game.HUD;
using System;
using System.Linq;
using Paris.Game.System.Attacks;
using Maestro = Paris.Game.Music.Maestro;
using Paris.Game.Music;

namespace Paris.Game.Actor
{
    public partial class Player : Character, IPlayer, IFlying, ITrigger3DActivator
    {
        // methods
        // input
        public Vector2 GetDirection()
        {
            // During a room exit the controller is ignored and the hero is steered toward
            // _roomExitTarget, moving through the exit's steps one at a time.
            if (IsDoingRoomExit)
            {
                // Until the start delay runs out the hero stands still.
                if (_roomExitStartTimer > 0f)
                {
                    return Vector2.Zero;
                }

                // On the last step, or when the exit has no steps, the hero stops once within 15
                // units of the target. For example, 14 units away returns zero, while 20 units
                // away keeps walking.
                if (_currentRoomExit.RoomExitSteps.Count == 0 ||
                    _roomExitStep == _currentRoomExit.RoomExitSteps.Count - 1)
                {
                    float distance = (_roomExitTarget - base.Position2D).Length();
                    if (distance < 15f)
                    {
                        return Vector2.Zero;
                    }
                }
                else if (Position.X >= _roomExitTarget.X && _roomExitStep < _currentRoomExit.RoomExitSteps.Count - 1)
                {
                    // An intermediate step is done as soon as X reaches the target's X, whatever
                    // the Y. SetupRoomExitStep is then called for the new step index.
                    ++_roomExitStep;
                    SetupRoomExitStep();
                }

                // The offset is normalized and any leftward part is dropped without renormalizing.
                // For example, an offset of (-3,4) becomes (-0.6,0.8) and then (0,0.8).
                Vector2 direction = _roomExitTarget - base.Position2D;
                direction = direction.NormalizedOrZero();
                if (direction.X < 0f)
                {
                    direction.X = 0f;
                }

                return direction;
            }

            // Live input is read only for an active, conscious player object outside cutscenes,
            // with both a controller and a scene.
            if (Controller != null && base.Scene != null && IsKO == false && _currentCutscene == null
                 && IsActivePlayerObject)
            {
                // Only a local player's input is frozen by the paused MainHUD. Other players fall
                // through to their controller.
                if(PlayerInfo.IsLocalPlayer) // HUD handling
                {
                    MainHUD mainHud = base.Scene?.HUD as MainHUD;
                    if(mainHud != null && mainHud.Paused)
                    {
                        return Vector2.Zero;
                    }
                }


                // A nonzero stick value is normalized, so diagonals are no faster than straight
                // moves. Controller input always wins over the bot direction, which is used only
                // when the stick is idle and this object has authority.
                Vector2 direction = Controller.GetDirection();
                if (direction != Vector2.Zero)
                {
                    // invert y
                    direction.Y = -direction.Y;
                    direction.Normalize();
                    return direction;
                }
                else if (_playerBotDir != Vector2.Zero && base.HasAuthority)
                {
                    // set player bot ai direction
                    return _playerBotDir;
                }

            }

            // KO, cutscene, missing controller or inactive object all give no movement.
            return Vector2.Zero;
        }

        /// <summary>
        /// When current speed on an axis points against the new max-speed direction, that speed is
        /// flipped and scaled by the reversing factor. For example, speed.X -4, maxSpeed.X +3 and
        /// factor 0.5 give speed.X +2. X is checked first, so Y is adjusted only when X is not
        /// reversed. A max speed of zero on an axis also counts as opposite, because Math.Sign
        /// returns 0.
        /// </summary>
        public void HandleMovementReversal()
        {
            Vector3 maxSpeed = BodyComponent.Displacement.MaxSpeed;
            Vector3 speed = BodyComponent.Displacement.Speed;
            float moveSpeedFactorReversing = GameSettings.Singleton.PlayerMoveSpeedFactorWhenReversing;

            if (speed.X != 0.0f && Math.Sign(speed.X) != Math.Sign(maxSpeed.X))
            {
                speed.X *= -moveSpeedFactorReversing;
            }
            else if (speed.Y != 0.0f && Math.Sign(speed.Y) != Math.Sign(maxSpeed.Y))
            {
                speed.Y *= -moveSpeedFactorReversing;
            }

            BodyComponent.Displacement.Speed = speed;
        }

        /// <summary>
        /// Returns true only when a nonzero direction was applied this call. Callers use this to
        /// tell movement from standing.
        /// </summary>
        public bool HandleMovement(float deltaTime = 0f, bool allowChangeDirection = true, bool changeMaxSpeed = true)
        {
            // The airborne acceleration is the default. On the ground, sprint picks the run
            // acceleration and walking picks the walk acceleration.
            float speedAccel = GameSettings.Singleton.JumpMoveAcceleration;
            if (IsOnGround)
            {
                speedAccel = IsSprinting ? CurrentRunAcceleration : CurrentWalkAcceleration;
            }
            // GetDirection can advance a room exit step as a side effect. Through this path it
            // runs only when the hero has control and direction changes are allowed.
            Vector2 direction = HasControl & allowChangeDirection ? GetDirection() : Vector2.Zero;
            if (IsFlying)
            { 
                // Flying movement hands speed control to FlyingHelper, telling it whether any
                // input is held.
                FlyingHelper.UpdateFlyingMovementSpeeds(this, speedAccel, direction.X != 0f || direction.Y != 0, deltaTime);
            }
            else
            {
                // gravity environment handles the setting of speed / max-speed            
                BodyComponent.Displacement.Acceleration =
                   new Vector3(
                       speedAccel,
                       speedAccel,
                       BodyComponent.Displacement.Acceleration.Z);
            }
            
            // commands
            if (direction != Vector2.Zero)
            {
                // facing       
                if (direction.X != 0.0f)
                {
                    // _lastMovementFlip records the wanted side even when the sprite is not
                    // flipped yet.
                    bool horizontalFlipped = direction.X < 0.0;
                    _lastMovementFlip = horizontalFlipped;
                    // From idle, a change of side plays a turn through TurnToFacePosition, aiming
                    // one direction.X step ahead. In other states the flip is applied at once.
                    if (HorizontalFlipped != horizontalFlipped && Animator.CurrentAnimationName == IdleAnimName)
                    {
                        TurnToFacePosition(Position + Vector3.UnitX * direction.X);
                    }
                    else if (!IsTurningAround) // prevent flipping flip when turning around since it happens at the end of the turn around anim
                    {
                        HorizontalFlipped = horizontalFlipped;
                    }
                }
                
                // The Z limit is saved so that the vertical (gravity or jump) cap survives the new
                // horizontal max speed.
                float oldBodComponentMaxSpeedZ = BodyComponent.Displacement.MaxSpeed.Z;

                // speed
                Vector2 directionSpeed = CurrentWalkSpeed * direction;
                // Max speed on X and Y is CurrentWalkSpeed scaled by the unit direction. For
                // example, walk speed 3 and direction (0.6,0.8) give (1.8,2.4).
                // HandleMovementReversal must run after this, because it compares speed against
                // this new max speed.
                BodyComponent.Displacement.MaxSpeed = ParisMath.ToVector3(directionSpeed).WithZ(oldBodComponentMaxSpeedZ);

                // handle momentum opposite moves
                HandleMovementReversal();

                return true;
            }
            else if (!IsFlying & changeMaxSpeed)
            {
                // With no input while not flying, the horizontal max speed is set to zero and the
                // Z cap to GravityMaxSpeed. Callers pass changeMaxSpeed false to keep the current
                // limits.
                BodyComponent.Displacement.MaxSpeed = new Vector3(0f, 0f, GravityMaxSpeed);
            }

            return false;
        }

        /// <summary>
        /// The menu pause press is only peeked here. ClearMenuPauseBackBuffer consumes it once the
        /// pause is handled.
        /// </summary>
        protected bool ShouldMenuPause()
        {
            return IsBackBufferActive(ActionBackBuffers.MenuPause, false);
        }

        public void ClearMenuPauseBackBuffer()
        {
            ClearBackBuffer(ActionBackBuffers.MenuPause);
        }

        /// <summary>
        /// Control and flying are checked before the room exit, so a scripted jump also needs
        /// control and no flight. The authority and KO checks come after the room exit, so they do
        /// not block a scripted jump.
        /// </summary>
        public bool ShouldJump()
        {
            if (!HasControl)
            {
                return false;
            }
            if (IsFlying)
            {
                return false;
            }
            if (IsDoingRoomExit)
            {
                // A scripted jump fires once the start delay is over and the current step's action
                // is Jump. The index guard protects against a step count already passed.
                return _roomExitStartTimer <= 0f && _roomExitStep < _currentRoomExit.RoomExitSteps.Count &&
                        _currentRoomExit.RoomExitSteps[_roomExitStep].Action == RoomExit.ExitAction.Jump;
            }

            if (!base.HasAuthority || IsKO)
            {
                return false;
            }

            // The jump press is not consumed. ShouldTackle, ShouldRiseAttack and ShouldLaunch read
            // the same slot, so whichever state acts on it decides its meaning.
            return IsBackBufferActive(ActionBackBuffers.Jump, false);
        }

        public bool ShouldDodgeBlockParry()
        {
            // Dodge, block and parry need authority, control, consciousness and no room exit. They
            // also need the hero on the ground and not holding a grab.
            if (!base.HasAuthority || IsKO || IsDoingRoomExit || !HasControl)
            {
                return false;
            }

            if (!IsOnGround || GrabTarget != null)
            {
                return false;
            }

            if (!CanDodgeBlockParry())
            {
                return false;
            }

            // A buffered TeamSwap blocks this query and leaves DodgeBlockParry unconsumed.
            // ShouldDoTeamPassiveAction can then read it as the Defense team help.
            return !IsBackBufferActive(ActionBackBuffers.TeamSwap, false) && IsBackBufferActive(ActionBackBuffers.DodgeBlockParry);
        }

        /// <summary>
        /// Virtual so a hero type can add its own restrictions. By default grabbing and rising
        /// attacks forbid it.
        /// </summary>
        public virtual bool CanDodgeBlockParry()
        {
            return !IsInStateGrab && !IsInRisingAttack;
        }

        public bool ShouldTackle()
        {
            if (!base.HasAuthority || IsKO || IsDoingRoomExit || !HasControl)
            {
                return false;
            }

            // Reads the same unconsumed jump slot as ShouldJump. A jump press counts as a tackle
            // in states that ask this instead.
            return IsBackBufferActive(ActionBackBuffers.Jump, false);
        }

        TeamHelp ShouldDoTeamPassiveAction()
        {
            // The partner index wraps around the hero limit. For example, index 1 with HeroLimit 2
            // gives 0.
            int nextHeroIndex = (PlayerInfo.CurrentHeroIndex + 1) % PlayerInfo.HeroLimit;
            // With TeamSwap held, the first matching button wins in this order: attack, power
            // attack, defense, team special, special. Each cost is the partner's action cost,
            // checked against this hero's Energy except where HasEnergyRequired is used.
            if (HeroReadyForTeamSwapOrHelp(nextHeroIndex) && IsBackBufferActive(ActionBackBuffers.TeamSwap, false))
            {
                Player secondaryPlayer = SecondaryPlayer;
                // Attack and PowerAttack presses are consumed only when the energy check before
                // them passes. A press that cannot be afforded stays buffered.
                if (secondaryPlayer.CurrentCharacterInfo.TeamHelpAttackAction.EnergyCost <= Energy && IsBackBufferActive(ActionBackBuffers.Attack))
                {
                    return TeamHelp.ComboAttack;
                }
                if (secondaryPlayer.CurrentCharacterInfo.TeamHelpPowerAttackAction.EnergyCost <= Energy && IsBackBufferActive(ActionBackBuffers.PowerAttack))
                {
                    return TeamHelp.PowerAttack;
                }
                if (secondaryPlayer.CurrentCharacterInfo.TeamHelpDefenseAction.EnergyCost <= Energy && IsBackBufferActive(ActionBackBuffers.DodgeBlockParry, false))
                {
                    return TeamHelp.Defense;
                }
                // A team special needs both heroes to have energy: this hero for its own special
                // and the partner for its team special. It also needs _isSpecialReadyForTeamUp.
                if(HasEnergyRequired(_specialAttack.EnergyCost) && secondaryPlayer.HasEnergyRequired(secondaryPlayer.CurrentCharacterInfo.TeamHelpTeamSpecialAction.EnergyCost)
                && _isSpecialReadyForTeamUp && IsBackBufferActive(ActionBackBuffers.SpecialAttack))
                {
                    return TeamHelp.TeamSpecial;
                }
                // This consumes the SpecialAttack press even when the partner cannot afford the
                // help.
                if(IsBackBufferActive(ActionBackBuffers.SpecialAttack))
                {
                    if(secondaryPlayer.HasEnergyRequired(secondaryPlayer.CurrentCharacterInfo.TeamHelpSpecialAttackAction.EnergyCost))
                    {
                        return TeamHelp.Special;
                    }
                    else
                    {
                        // When the partner cannot afford it, SetRumble is called on the
                        // controller, if there is one, with RumbleLevel.Off and 0.3, and no help
                        // is returned.
                        PlayerInfo.Controller?.SetRumble(RumbleLevel.Off, 0.3f);
                    }
                }
            }
            return TeamHelp.None;
        }

        bool ShouldTeamGrabCancel()
        {
            // Used while grabbed: the partner must be ready before a TeamSwap press can break the
            // grab.
            if (!HeroReadyForTeamSwapOrHelp((PlayerInfo.CurrentHeroIndex + 1) % PlayerInfo.HeroLimit))
            {
                return false;
            }
            if (IsBackBufferActive(ActionBackBuffers.TeamSwap, false))
            {
                // The enemy holding this hero becomes the team swap target only when no target is
                // set yet. A target chosen earlier by OnAttackOutcome is kept.
                if (TeamSwapTarget == null)
                {
                    Enemy grabInstigatorEnemy = GrabInstigator as Enemy;
                    if (grabInstigatorEnemy != null)
                    {
                        TeamSwapTarget = grabInstigatorEnemy;
                    }
                }
                // TeamSwap is peeked, not consumed, so it stays available to other team queries
                // this frame.
                return true;
            }
            else
            {
                return false;
            }
        }

        bool ShouldRiseAttack()
        {
            if (!base.HasAuthority || IsKO || IsDoingRoomExit || !HasControl)
            {
                return false;
            }

            CharacterInfo currentCharacterInfo = CurrentCharacterInfo;
            // Heroes with no rising attack configured can never start one.
            if (currentCharacterInfo == null || currentCharacterInfo.AttackRising.GetAttack() == null)
            {
                return false;
            }

            // There are two routes. On the ground, Attack and Jump are buffered together. During a
            // jump, Attack is buffered within the RisingAttack window that UpdateBackBuffers opens
            // when jumping from the ground. Only the RisingAttack slot is consumed.
            return IsBackBufferActive(ActionBackBuffers.Attack, false) &&
                ((IsOnGround && IsBackBufferActive(ActionBackBuffers.Jump, false)) || (IsJumping && IsBackBufferActive(ActionBackBuffers.RisingAttack)));
        }

        bool ShouldLaunch()
        {
            // A launch needs the partner ready, enough energy for the Launcher swap action, and
            // TeamSwap plus Jump buffered. Neither press is consumed here.
            if (!HeroReadyForTeamSwapOrHelp((PlayerInfo.CurrentHeroIndex + 1) % PlayerInfo.HeroLimit))
            {
                return false;
            }

            if (!HasEnergyForSwapAction(TeamHelp.Launcher))
            {
                return false;
            }

            return IsBackBufferActive(ActionBackBuffers.TeamSwap, false) && IsBackBufferActive(ActionBackBuffers.Jump, false);
        }

        bool HasEnergyForSwapAction(TeamHelp teamHelp)
        {
            // The partner is looked up in the active scene's player table for this PlayerInfo,
            // using the wrapped next hero index.
            Player teamHelpPlayer = (Player)Scene2d.Active.Players[PlayerInfo][(PlayerInfo.CurrentHeroIndex + 1) % PlayerInfo.HeroLimit];
            if(teamHelpPlayer != null)
            {
                // The cost depends on the partner's swap action for this help type and the current
                // TeamSwapTarget, but it is paid from this hero's Energy. An exact match is
                // enough.
                SwapActionSettings settings = teamHelpPlayer.GetSwapAction(teamHelp, TeamSwapTarget);
                if(Energy >= settings.EnergyCost)
                {
                    return true;
                }
            }
            return false;
        }

        public virtual bool ShouldAttack()
        {
            if (!base.HasAuthority || IsKO || IsDoingRoomExit || !HasControl)
            {
                return false;
            }

            // A buffered TeamSwap keeps the Attack press unconsumed, so it can become a team combo
            // attack.
            if (IsBackBufferActive(ActionBackBuffers.TeamSwap, false))
            {
                return false;
            }

            return IsBackBufferActive(ActionBackBuffers.Attack);
        }

        public bool ShouldPowerAttack(bool clearBuffer = true)
        {
            // Unlike ShouldAttack, a room exit does not block this. Callers can pass clearBuffer
            // false to peek without consuming.
            if (!base.HasAuthority || IsKO || !HasControl)
            {
                return false;
            }

            if (IsBackBufferActive(ActionBackBuffers.TeamSwap, false))
            {
                return false;
            }

            return IsBackBufferActive(ActionBackBuffers.PowerAttack, clearBuffer);
        }

        public bool ShouldSpecialAttack(bool clearBuffer = true)
        {
            // The special press is armed on button release, not press, by UpdateBackBuffers.
            // TeamSwap still takes priority here.
            if (!base.HasAuthority || IsKO || !HasControl)
            {
                return false;
            }

            if (IsBackBufferActive(ActionBackBuffers.TeamSwap, false))
            {
                return false;
            }

            return IsBackBufferActive(ActionBackBuffers.SpecialAttack, clearBuffer);
        }

        public virtual bool ShouldHeavyAttack()
        {
            CharacterInfo currentCharacterInfo = CurrentCharacterInfo;

            if (!base.HasAuthority || IsKO || currentCharacterInfo == null || !HasControl)
            {
                return false;
            }

            // A heavy attack is read from how long attack has been held, not from a buffer, so
            // nothing is consumed. For example, a 0.4 threshold at 1/60 steps is reached after 24
            // held frames.
            return _attackButtonHoldTimer >= currentCharacterInfo.HeavyAttackStartChargingHoldDuration;
        }

        /// <summary>
        /// Clears every slot and the attack hold timer. It also sets both force-release flags, so a
        /// button still held afterwards does not count as a hold until it is let go.
        /// </summary>
        public void ClearBackBuffers()
        {
            for (int i = 0; i < _actionBackBuffers.Length; ++i)
            {
                _actionBackBuffers[i] = 0f;
            }

            _attackButtonHoldTimer = 0f;
            _attackButtonForceReleaseHold = true;
            _powerAttackButtonForceReleaseHold = true;
        }

        protected virtual void UpdateBackBuffers(float deltaTime)
        {
            // Cutscenes wipe every buffer each frame, so no press made during one survives past
            // it.
            if (_currentCutscene != null)
            {
                if (_actionBackBuffers.Length > 0)
                {
                    Array.Clear(_actionBackBuffers, 0, _actionBackBuffers.Length);
                }

                return;
            }

            // Timers pause during a freeze frame, so presses made during a hit pause do not
            // expire. Timers may drop below zero, and a slot counts as active only while above
            // zero.
            if (Scene2d.Active.FreezeFrameDuration <= 0f)
            {
                for (int i = 0; i < _actionBackBuffers.Length; ++i)
                {
                    _actionBackBuffers[i] -= deltaTime;
                }
            }

            if (Controller != null)
            {
                // set buffered backbuffers
                if (IsJustTriggered(Controller.AttackAction))
                {
                    // A new press arms the Attack buffer, starts the hold timer on the same frame
                    // and lifts any forced release.
                    _actionBackBuffers[(int)ActionBackBuffers.Attack] = GameSettings.Singleton.InputBackBufferDuration;
                    _attackButtonHoldTimer += deltaTime;
                    _attackButtonForceReleaseHold = false;
                }
                else
                {
                    // Holding keeps the timer growing only if the hold was not force-released by
                    // ClearBackBuffers.
                    if (IsTriggered(Controller.AttackAction) && !_attackButtonForceReleaseHold)
                    {
                        _attackButtonHoldTimer += deltaTime;
                    }
                    else
                    {
                        // Releasing, or holding after a forced release, resets the hold timer, so
                        // ShouldHeavyAttack needs an unbroken hold.
                        if (_attackButtonHoldTimer > 0f)
                        {
                            _attackButtonHoldTimer = 0f;
                        }
                    }
                }

                // The forced release is lifted once the button is actually up, so the next press
                // can charge again.
                if (!IsTriggered(Controller.AttackAction))
                {
                    _attackButtonForceReleaseHold = false;
                }

                // The power attack button follows the same press, hold and forced-release rules as
                // attack, with its own timer and flag.
                if (IsJustTriggered(Controller.PowerAttackAction))
                {
                    _actionBackBuffers[(int)ActionBackBuffers.PowerAttack] = GameSettings.Singleton.InputBackBufferDuration;
                    _powerAttackButtonHoldTimer += deltaTime;
                    _powerAttackButtonForceReleaseHold = false;
                }
                else
                {
                    if (IsTriggered(Controller.PowerAttackAction) && !_powerAttackButtonForceReleaseHold)
                    {
                        _powerAttackButtonHoldTimer += deltaTime;
                    }
                    else
                    {
                        if (_powerAttackButtonHoldTimer > 0f)
                        {
                            _powerAttackButtonHoldTimer = 0f;
                        }
                    }
                }

                if (!IsTriggered(Controller.PowerAttackAction))
                {
                    _powerAttackButtonForceReleaseHold = false;
                }

                if(base.HasAuthority)
                {
                    // The special button is sampled on authority only, keeping this and the
                    // previous frame's held state to detect a release.
                    _specialWasHeld = _specialIsHeld;
                    _specialIsHeld = IsTriggered(Controller.SpecialAttackAction);
                    // Because special can have a charge period, we want to make sure the user actually holds the button to activate the charge
                    // So a player could pre-press the attack button while in a different state, hold it past the "charge start" to have the hold delay carry over, but only begin charging when the special is actually used.
                    if(IsInSpecialAttack)
                    {
                        _specialIsHeld = false;
                    }
                    // A release is a frame not held after a held frame. For example, held, held,
                    // released arms the SpecialAttack buffer once, on the third frame, for
                    // SpecialReleaseBufferDuration.
                    if(!_specialIsHeld && _specialWasHeld && !_specialWasAlreadyReleased)
                    {
                        _actionBackBuffers[(int)ActionBackBuffers.SpecialAttack] = GameSettings.Singleton.SpecialReleaseBufferDuration;
                    }
                }

                if (IsJustTriggered(Controller.JumpAction))
                {
                    _actionBackBuffers[(int)ActionBackBuffers.Jump] = GameSettings.Singleton.InputBackBufferDuration;

                    // A jump pressed from solid, unfrozen ground on authority also opens the
                    // rising attack window that ShouldRiseAttack checks while airborne.
                    if (IsOnGround && !IsJumping && !IsFrozen && HasAuthority)
                    {
                        _actionBackBuffers[(int)ActionBackBuffers.RisingAttack] = GameSettings.Singleton.AttackRisingInputBufferDuration;
                    }
                }

                if (IsJustTriggered(Controller.DodgeBlockParryAction))
                {
                    _actionBackBuffers[(int)ActionBackBuffers.DodgeBlockParry] = GameSettings.Singleton.InputBackBufferDuration;
                }

                // Holding only refreshes a timer that is still running. A hold that outlasts an
                // expired timer does not re-arm it without a new press.
                if (IsJustTriggered(Controller.TeamSwapAction) || (_actionBackBuffers[(int)ActionBackBuffers.TeamSwap] > 0.0f && IsTriggered(Controller.TeamSwapAction)))
                {
                    // allow team swap backbuffer timer to be kept alive as long as the button is triggered in order to balance out for the rising command (which uses console-like controller timings)
                    _actionBackBuffers[(int)ActionBackBuffers.TeamSwap] = GameSettings.Singleton.InputBackBufferDuration;
                }

                if (IsJustTriggered(Controller.MenuPause))
                {
                    // Menu pause uses its own buffer duration, separate from combat inputs.
                    _actionBackBuffers[(int)ActionBackBuffers.MenuPause] = GameSettings.Singleton.InputMenuPauseBackBufferDuration;
                }

            }
        }

        /// <summary>
        /// The default clears the slot, so the first caller consumes the press. Pass false to peek.
        /// Slots are indexed by enum value, so the array must cover every ActionBackBuffers member.
        /// </summary>
        public bool IsBackBufferActive(ActionBackBuffers action, bool clearBuffer = true)
        {
            if (_actionBackBuffers[(int)action] > 0)
            {
                if (clearBuffer)
                {
                    _actionBackBuffers[(int)action] = 0f;
                }

                return true;
            }

            return false;
        }

        public virtual void ClearBackBuffer(ActionBackBuffers action)
        {
            _actionBackBuffers[(int)action] = 0f;
        }

        public float GetBackBuffer(ActionBackBuffers action)
        {
            return _actionBackBuffers[(int)action];
        }

        public void SetBackBuffer(ActionBackBuffers action, float value)
        {
            _actionBackBuffers[(int)action] = value;
        }

        public void IncrementBackBuffer(ActionBackBuffers action, float value)
        {
            // Adds to the remaining time. For example, 0.1 plus 0.05 leaves a 0.15 window, and a
            // negative value shortens the window.
            _actionBackBuffers[(int)action] += value;
        }

        protected virtual void DoThrow(AttackStats throwAttack, bool powerThrow, bool ignorePosition = false)
        {
            // A throw needs both an attack and a held target. Otherwise nothing changes.
            if (throwAttack == null || GrabTarget == null)
            {
                return;
            }

            Vector2 direction = GetDirection();
            // The throw happens only with no direction or a mostly horizontal one. For example,
            // (0.8,0.6) throws, while (0.6,0.8) returns without throwing.
            if (direction == Vector2.Zero || (direction.X != 0f && Math.Abs(direction.X) >= Math.Abs(direction.Y)))
            {
                _throwWasPowerThrow = powerThrow;

                if (direction.X != 0f)
                {
                    HorizontalFlipped = direction.X < 0f;
                }

                // make sure target is perfectly in front of the player on the same depth
                if(!ignorePosition)
                {
                    // The target is placed on the hero's X and Z, one unit lower in Y.
                    GrabTarget.Position =
                        Position.WithY(Position.Y - 1);
                    // do not touch this value
                }

                // prepare damage info
                DamageInfoEx damageInfo = throwAttack.GenerateDamageInfo(this);
                // The damage depth comes from the target's first 3D vulnerability box.
                damageInfo.Depth = GrabTarget.Get3DVulnerabilityBoxDepth(0);

                // info
                float horizontalFlipValue = 0f;
                Vector3 victimTargetPosition = Vector3.Zero;
                // The landing reference sits 0.1 below either the target's own position, when
                // ignorePosition is set, or the hero's position.
                victimTargetPosition = ignorePosition ? GrabTarget.Position.WithY(GrabTarget.Position.Y - 0.1f) : Position.WithY(Position.Y - 0.1f);
                // Without horizontal input the throw follows the current facing value. Otherwise
                // it uses the raw X component, for example 0.8.
                horizontalFlipValue = direction.X == 0f ? HorizontalValue : direction.X;
                KnockdownType knockdownType = throwAttack.KnockdownType.GetknockdownType();
                // The throw attack's knockdown type must resolve, since its impulses drive the
                // victim's flight.
                Assert.Throw(knockdownType != null, "Knockdown type unsupported.");
                GrabTarget.StartThrown(this, victimTargetPosition,
                    horizontalFlipValue, knockdownType.KnockdownHorizontalImpulse, knockdownType.KnockdownVerticalImpulse,
                    Vector2.One, new Impulse(0f, 0), damageInfo);

                // The outcome is sent as a message with the target, direction, landing point and
                // attack, so other objects play the same throw.
                SendMessage(this, (byte)PlayerMessage.ThrownOutcomePlaying,
                    new CharacterThrownExtraInfo(GrabTarget,
                        new Vector2(horizontalFlipValue, 0f), victimTargetPosition, throwAttack), true, true);

                // The state change comes last, after the victim is launched and the message is
                // sent.
                _fsm.ChangeState((byte)PlayerState.Throw);
            }
        }

        /// <summary>
        /// The jump animation restarts, vertical speed is replaced by DoubleJumpImpulse, and the
        /// double-tap timer is reset. _isDoubleJump is set to mark that the extra jump was used.
        /// </summary>
        protected virtual void DoDoubleJump()
        {
            // play jump animation again (same anim name)
            PlayAnimation(JumpUpAnim.ID, false, 1.0f);
            BodyComponent.Displacement.Speed = BodyComponent.Displacement.Speed.WithZ(CurrentCharacterInfo.DoubleJumpImpulse);
            _extraJumpDoubleTapTimer = 0f;
            _isDoubleJump = true;

            // send jump message to remote objects
            if (RemoteRole == NetworkRole.Authority)
            {
                SendMessage(this, (byte)PlayerMessage.Jump, remote: true);
            }
        }

        /// <summary>In a grab antic the hero's attack boxes look for an enemy to grab (its grab detection).</summary>
        public override DamageInfo GetAttackBoxDamageInfo(int index) => IsInStateGrabAntic ? CurrentGrabDetectionDamageInfo : base.GetAttackBoxDamageInfo(index);

        /// <summary>
        /// While an opponent throws this hero, its attack boxes report AttackThrown3d instead of
        /// AttackBasic3d.
        /// </summary>
        public override CollisionFlag GetAttackBoxDefaultType()
        {
            if(IsThrownByOpponent)
            {
                return CollisionFlag.AttackThrown3d;
            }
            return CollisionFlag.AttackBasic3d;
        }

        /// <summary>
        /// The vulnerability boxes always report VulnerabilityEnemyNormal3d.
        /// </summary>
        public override CollisionFlag GetVulnerabilityBoxDefaultType()
        {
            return CollisionFlag.VulnerabilityEnemyNormal3d;
        }

        public override void PlayAnimation(string animation, bool keepFrame = false, float speed = 1f)
        {
            base.PlayAnimation(animation, keepFrame, speed);
        }

        public override void OnAttackOutcome(AttackResult attackResult, int attackBoxIndex, int vulnerabilityBoxIndex)
        {
            base.OnAttackOutcome(attackResult, attackBoxIndex, vulnerabilityBoxIndex);

            DamageInfoEx damageInfo = attackResult.DamageInfo as DamageInfoEx;
            if(attackResult.Result != AttackResult.OutcomeType.NoHit)
            {
                // Any outcome other than NoHit restarts the in-combat timer.
                _inCombatTimer = GameSettings.Singleton.InCombatTimer;
            }
            
            // A damaged enemy within team swap range becomes the team swap target, replacing any
            // earlier one.
            if(attackResult.DidDamage && attackResult.Victim is Enemy enemy && IsTargetInTeamSwapRange(enemy))
            {
                TeamSwapTarget = enemy;
            }

            if(attackResult.Victim is Player)
            {
                // friendly fire, throwing other players across
                if(damageInfo?.Attack?.ID == ((PlayerAttackStats)AttackList.Singleton.GetAttack("PlayerThrownOnOthers")).ID)
                {
                    BodyComponent.Displacement.Speed = BodyComponent.Displacement.Speed.WithX(-BodyComponent.Displacement.Speed.X);
                    BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.MaxSpeed.WithX(-BodyComponent.Displacement.MaxSpeed.X);
                }
            }

            if (attackResult.Result == AttackResult.OutcomeType.Blocked)
            {
                // A blocked grab attempt in the air resets speed and drops the hero into Fall.
                if (IsInStateGrabAntic)
                {
                    if (!IsOnGround)
                    {
                        BodyComponent.Displacement.ResetSpeed();
                        _fsm.ChangeState((byte)PlayerState.Fall);
                    }
                }
                else if (!IsOnGround) // if enemy would ground uppercut too soon, this cancel its force
                {
                    // Any other blocked airborne attack loses its horizontal speed and limit.
                    BodyComponent.Displacement.Speed = BodyComponent.Displacement.Speed.WithX(0f);
                    BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.MaxSpeed.WithX(0f);
                }
            }
            else if (attackResult.Result == AttackResult.OutcomeType.CounteredStagger)
            {
                // When the counter stagger starts, the rest of the outcome handling is skipped.
                if (StartStagger(null))
                {
                    return;
                }
            }
            else if (attackResult.Result == AttackResult.OutcomeType.Grabbed)
            {
                Character grabbedVictim = attackResult.Victim as Character;
                if((grabbedVictim) != null)
                {
                    // A grab takes hold only during a ground or air grab antic, only if the victim
                    // can be grabbed, and only if nothing is held yet. The replication flag is
                    // then set for the new target.
                    if(_fsm.IsInState((byte)PlayerState.GrabAntic) || _fsm.IsInState((byte)PlayerState.AirGrabAntic))
                    {
                        if(grabbedVictim.CanCurrentlyBeGrabbed && GrabTarget == null)
                        {
                            SetGrabTarget(grabbedVictim);
                            Replication.ReplicateGrabTarget = true;
                        }
                    }
                }
            }

            if(IsInAirAttack && HasAirAttackGroundImpact && attackResult.DidDamage)
            {
                // Each damaged victim of an air attack with ground impact is collected in
                // _groundImpactTargets.
                _groundImpactTargets.Add(attackResult.Victim);
            }
            
            if(CurrentAttackDamageInfo != null && CurrentAttackDamageInfo.HasHit && IsInAerialAttack)
            {
                // A landed aerial attack stops vertical speed, holding the hero in the air.
                BodyComponent.Displacement.Speed = BodyComponent.Displacement.Speed.WithZ(0);
            }
        }

        protected override void ProcessAttackResult(AttackResult attackResult, AttackResultProcessType processType)
        {
            base.ProcessAttackResult(attackResult, processType);

            // Any damage except HeavyDamage cancels a held special.
            if(attackResult.DidDamage && attackResult.Result != AttackResult.OutcomeType.HeavyDamage)
            {
                StopSpecialHold();
            }

            switch (attackResult.Result)
            {
                case AttackResult.OutcomeType.Hit:
                    {
                        if ((attackResult.DamageInfo.Reaction & DamageReaction.Knockdown) != 0)
                        {
                            // A knockdown on the ground or in a grab reaction uses Knockdown, and
                            // in the air it uses AirKnockdown.
                            if (IsOnGround || IsInStateGrabReaction)
                            {
                                if (attackResult is AttackResultEx extendedAttackResult)
                                {
                                    // handle spike countering - we should start a stagger if the player is normally invulnerable to knockdowns
                                    if (extendedAttackResult.PassedThroughShield && (StartStagger(null))
                                        || (extendedAttackResult.DamageInfoEx.CanInflictSonicStagger && IsStaggered))
                                    {
                                        return;
                                    }
                                }

                                _fsm.ChangeState((byte)PlayerState.Knockdown);
                            }
                            else
                            {
                                _fsm.ChangeState((byte)PlayerState.AirKnockdown);
                            }
                        }
                        // Any other hit hurts the hero, unless it is armored, down, thrown or knocked out.
                        else if (!IsCurrentlyArmored && !IsInStateKnockdown && !IsInStateThrown && !IsKO)
                        {
                            _fsm.ChangeState((byte)PlayerState.Hurt);
                        }
                    }
                    break;
                case AttackResult.OutcomeType.HeavyDamage:
                    {
                        // These outcomes run StartNormalHit and StopNormalHit back to back without
                        // changing state.
                        StartNormalHit();
                        StopNormalHit();
                    }
                    break;
                case AttackResult.OutcomeType.Blocked:
                case AttackResult.OutcomeType.CounteredStagger:
                    {
                        StartNormalHit();
                        StopNormalHit();
                    }
                    break;
                case AttackResult.OutcomeType.Launched:
                    _fsm.ChangeState((byte)PlayerState.AirKnockdown);
                    break;
                case AttackResult.OutcomeType.CounteredKnockdown:
                    _fsm.ChangeState((byte)PlayerState.Stun);
                    break;
                case AttackResult.OutcomeType.NoHit:
                    break;
                default:
                    // Unknown outcomes throw only when combat logging is enabled in DebugSettings,
                    // and are otherwise ignored.
                    if (DebugSettings.Singleton.LogOutput.Enabled && DebugSettings.Singleton.LogOutput.GameObject.Enabled && DebugSettings.Singleton.LogOutput.GameObject.EnemyCombat)
                    {
                        Fail.Throw("Not implemented.");
                    }
                    break;
            }

            // Any state change from being hit releases a held victim with VictimInterrupted.
            if (_fsm.HasChanged)
            {
                if(GrabTarget != null)
                {
                    StopGrab(StopGrabReason.VictimInterrupted);
                }
            }
        }
        
        protected virtual PlayerAttackStats GetStandardAttack(int index)
        {
            // An index past the end is clamped to the last attack. For example, 3 attacks and
            // index 5 give _attacks[2]. A negative index gives null.
            if(_attacks == null || _attacks.Count <= 0)
            {
                return null;
            }
            int attackIndex = Math.Min(index, _attacks.Count - 1);
            if(attackIndex < 0)
            {
                return null;
            }
            return _attacks[attackIndex];
        }

        protected virtual bool HasStandardAttack(PlayerAttackStats attackStats)
        {
            // Null, or an empty or missing list, is never counted as a standard attack.
            if(attackStats == null)
            {
                return false;
            }
            if(_attacks == null || _attacks.Count <= 0)
            {
                return false;
            }
            return _attacks.Contains(attackStats);
        }

        protected virtual int GetStandardAttackCount()
        {
            if (_attacks == null)
            {
                return 0;
            }
            return _attacks.Count;
        }

        protected virtual PlayerAttackStats GetStandardAttackFinisher()
        {
            return _attackFinisher;
        }

        protected virtual PlayerAttackStats GetTackleAttack()
        {
            return _tackleAttack;
        }

        protected virtual PlayerAttackStats GetAirAttack()
        {
            return _airAttack;
        }

        protected virtual void SetupAttacks()
        {
            // Without character info the previously built attacks stay unchanged.
            CharacterInfo characterInfo = CurrentCharacterInfo;
            if (characterInfo == null)
            {
                return;
            }

            // update standard attacks
            _attacks.Clear();
            foreach (CharacterAttackInfo playerAttackInfo in characterInfo.Attack)
            {
                _attacks.Add(playerAttackInfo.AttackID.GetAttack<PlayerAttackStats>());
            }

            _attackFinisher = characterInfo.AttackFinisher.GetAttack<PlayerAttackStats>();

            _heavySwingAttack = characterInfo.HeavySwingAttack.GetAttack<PlayerAttackStats>();
            _heavySwingAttackFullyCharged = characterInfo.HeavySwingAttackFullyCharged.GetAttack<PlayerAttackStats>();

            _airAttack = characterInfo.AirAttack.GetAttack<PlayerAttackStats>();
            _tackleAttack = characterInfo.TackleAttack.GetAttack<PlayerAttackStats>();
            // An empty dodge tackle entry falls back to the regular tackle attack.
            if (characterInfo.DodgeTackleAttack.IsEmpty)
            {
                _dodgeTackleAttack = _tackleAttack;
            }
            else
            {
                _dodgeTackleAttack = characterInfo.DodgeTackleAttack.GetAttack<PlayerAttackStats>();
            }

            // update power attacks
            _powerAttacks.Clear();
            // Power attacks are rebuilt in list order like the standard attacks.
            foreach (CharacterAttackInfo playerAttackInfo in characterInfo.PowerAttack)
            {
                _powerAttacks.Add(playerAttackInfo.AttackID.GetAttack<PlayerAttackStats>());
            }

            // special attack
            _specialAttack = characterInfo.SpecialAttack.GetAttack<PlayerAttackStats>();
            // sprint passive attack
            _sprintPassiveAttack = characterInfo.SprintPassiveAttack.GetAttack<PlayerAttackStats>();

            // update parry attacks
            _parryAttacks.Clear();
            // Parry attacks are rebuilt in list order.
            foreach (CharacterAttackInfo playerAttackInfo in characterInfo.ParryAttack)
            {
                _parryAttacks.Add(playerAttackInfo.AttackID.GetAttack<PlayerAttackStats>());
            }
        }
    }
}
