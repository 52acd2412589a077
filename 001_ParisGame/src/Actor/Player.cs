/*
 * Runs a player-controlled hero each frame. Tick handles crush detection and recovery, health,
 * energy and ammo regen for the active hero and its inactive partner, team-assist triggering,
 * collision-mask changes, input back buffers and many timers, then calls the base character
 * update. Activate and Deactivate are used around a hero swap: the new hero takes facing and
 * usually position from the old one, and the outgoing hero saves its state. Holding the special
 * attack builds a timer and broadcasts join and withdraw messages for a team special. The
 * freeze-frame methods work with the scene's FreezeFrameDuration: a request flag is set, a freeze
 * starts while the scene is not frozen, it is ticked during the freeze and torn down when the
 * duration runs out.
 */
using NLog;
using Paris.Engine;
using Paris.Engine.Audio;
using Paris.Engine.Data;
using Paris.Engine.Effects;
using Paris.Engine.GameObject;
using Paris.Engine.Graphics;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Graphics.Shaders;
using Paris.Engine.Helper;
using Paris.Engine.Input;
using Paris.Engine.Menu;
using Paris.Engine.Messaging;
using Paris.Engine.Physic;
using Paris.Engine.Player;
using Paris.Engine.Scene;
using Paris.Game.Camera;
using Paris.Game.Combat;
using Paris.Game.Data;
using Paris.Game.Effects;
using Paris.Game.System.Components;
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Physics = Paris.Engine.Physic.Physics;
using Paris.Game.System;
using Paris.Engine.Gameplay;

namespace Paris.Game.Actor
{
    public partial class Player : Character, IPlayer
    {
        /// <summary>
        /// Updates hero regen
        /// </summary>
        /// <param name="deltaTime">The amount of time elapsed since last call.</param>
        public void DoRegen(float deltaTime)
        {
            // With the HardFocus custom setting active, timed regen runs only when
            // EnableHealthRegen is set. Ammo regen at the end runs either way.
            if (!CustomGameConfig.Singleton.IsActive(CustomGameSetting.HardFocus) || EnableHealthRegen)
            {
                GamePlayerHeroInfo heroPlayerInfo = CurrentHeroInfo;
                heroPlayerInfo.EnergyRegenTimer += deltaTime;
                // Both branches raise Energy. EnableHealthRegen only switches the timer from the
                // global energy interval to this hero's HealthRegenInterval, and the amount from
                // the duo amount to HealthRegenAmount.
                float healthRegenInterval = EnableHealthRegen ? HealthRegenInterval : GameSettings.Singleton.EnergyRegenInterval;
                if (heroPlayerInfo.EnergyRegenTimer >= healthRegenInterval)
                {
                    // Example: an amount of 5 with a Concentration multiplier of 2 adds 10 energy
                    // per interval.
                    int regenAmount = EnableHealthRegen ? HealthRegenAmount : GetDuoEnergyRegenAmount();
                    if (CustomGameConfig.Singleton.IsActive(CustomGameSetting.Concentration))
                    {
                        regenAmount *= GameSettings.Singleton.EnergyRegenConcentrationMultiplier;
                    }
                    Energy += regenAmount;
                    // The timer is set to zero rather than reduced by the interval, so any
                    // overshoot is dropped. With an interval of 1.0 and a timer of 1.03, the next
                    // cycle starts from 0, not 0.03.
                    heroPlayerInfo.EnergyRegenTimer = 0;
                }
            }

            // Always uses the current hero's info, whether or not the energy gate above passed.
            RegenAmmo(deltaTime, CurrentHeroInfo);
        }

        /// <summary>
        /// Returns true if <paramref name="heroInfo"/> should stock up its ammo.
        /// </summary>
        protected virtual bool CanRegenAmmo(GamePlayerHeroInfo heroInfo)
        {
            // Only the authority instance refills. A full hero does not count down, and being in
            // the power-attack state pauses the countdown.
            return HasAuthority && heroInfo.Ammo != heroInfo.MaxAmmo && !_fsm.IsInState(PowerAttackState);
        }

        /// <summary>
        /// Updates hero regen
        /// </summary>
        /// <param name="deltaTime">The amount of time elapsed since last call.</param>
        /// <param name="heroInfo">One of the two heroes, may be inactive.</param>
        public void RegenAmmo(float deltaTime, GamePlayerHeroInfo heroInfo)
        {
            if (!CanRegenAmmo(heroInfo))
            {
                return;
            }
            // The cooldown is not reset here. Once it reaches zero the whole magazine is restored
            // in one step. After that CanRegenAmmo returns false while Ammo equals MaxAmmo, so the
            // refill message is not repeated every frame.
            heroInfo.AmmoRefillCooldown -= deltaTime;
            if (heroInfo.AmmoRefillCooldown <= 0)
            {
                heroInfo.Ammo = heroInfo.MaxAmmo;
                MessageSystem.Singleton.SendMessage(null, (int)GameMessageType.AmmoRefilled, new PlayerMessageExtraInfo { PlayerInfo = this.PlayerInfo }, false, false);
            }
        }

        /// <summary>
        /// Takes the larger of the two heroes' amounts, e.g. 3 and 5 gives 5. SecondaryPlayer is
        /// dereferenced without a check, so it must be set.
        /// </summary>
        private int GetDuoEnergyRegenAmount()
        {
            return Math.Max(EnergyRegenAmount, SecondaryPlayer.EnergyRegenAmount);
        }

        #region GameObject2d Members & Overrides
        /// <summary>
        /// Updates this object.
        /// </summary>
        /// <param name="deltaTime">The amount of time elapsed since last call.</param>
        public override void Tick(float deltaTime)
        {
            // The swap-in effect ticks only while visible and hides itself once it reports
            // Finished.
            if (_swapInFX.Visible)
            {
                _swapInFX.Tick(deltaTime);
                if (_swapInFX.Finished)
                {
                    _swapInFX.Visible = false;
                }
            }

            _heroSwapTrail.Tick(deltaTime);

            // During a room exit, boundary and wall collision are turned off again every frame so
            // the player can walk out of the playfield. The start timer counts down only while
            // positive.
            if (IsDoingRoomExit)
            {
                if (_roomExitStartTimer > 0.0f)
                {
                    _roomExitStartTimer -= deltaTime;
                }

                BodyComponent.CollideWithBoundaryX = false;
                BodyComponent.IgnoreWalls = true;
            }

            if (HasAuthority && !IsKO)
            {
                // The player counts as crushed in three cases. First, on either axis both camera
                // and playfield collision exceed 4 units and push in opposite directions (e.g.
                // camera +6 and playfield -5 on X). Second, outside the spawn drop-in, the camera
                // pushes on X by more than half the game width.
                if (((Math.Abs(BodyComponent.CameraCollision.X) > 4.0f && Math.Abs(BodyComponent.PlayfieldCollision.X) > 4.0f && BodyComponent.CameraCollision.X > 0.0f == BodyComponent.PlayfieldCollision.X < 0.0f) ||
                     (Math.Abs(BodyComponent.CameraCollision.Y) > 4.0f && Math.Abs(BodyComponent.PlayfieldCollision.Y) > 4.0f && BodyComponent.CameraCollision.Y > 0.0f == BodyComponent.PlayfieldCollision.Y < 0.0f) ||
                     (!_spawnDroppingIn && Math.Abs(BodyComponent.CameraCollision.X) > EngineSettings.Singleton.GameResolution.X * 0.5f)))
                {
                    // The crush must last more than one second without a break. Any frame without
                    // it resets the timer in the else branches.
                    _crushedTimer += deltaTime;
                    if (_crushedTimer > 1.0f)
                    {
                        // If the player is within 5 units of the stored climb-out point, that
                        // point is overwritten with float.MinValue coordinates before the
                        // teleport.
                        if ((Position2D - ClimbOutPosition.ToVector2()).Length() < 5.0f)
                        {
                            _climbOutPos = new Vector3(float.MinValue, float.MinValue, 0.0f);
                        }

                        TeleportToClimbOutPosition(true, EngineSettings.Singleton.GameResolution.Y);

                        // Both collision vectors are cleared after the teleport so the stale
                        // values do not count as a crush on the next frame.
                        BodyComponent.CameraCollision = Vector3.Zero;
                        BodyComponent.PlayfieldCollision = Vector3.Zero;

                        _fsm.ChangeState((byte)PlayerState.Stunned);
                        _crushedTimer = 0.0f;
                    }
                }
                else
                {
                    _crushedTimer = 0.0f;
                }
            }
            else
            {
                // Non-authority or KO players never build up crush time.
                _crushedTimer = 0.0f;
            }

            GamePlayerHeroInfo heroInfo = CurrentHeroInfo;
            // Without hero or character info the method returns before regen, back buffers and
            // base.Tick. Such a player does not run the base update at all.
            if (heroInfo == null || heroInfo.CharacterInfo == null)
            {
                return;
            }

            // A swap blocks the next one until the hero it brought in has ticked.
            if (IsActivePlayerObject)
                PlayerInfo.JustSwapped = false;

            if (_inCombatTimer > 0.0f)
            {
                _inCombatTimer -= deltaTime;
            }

            // While flying, a buffered jump toggles flying off. ToggleFlying also consumes the
            // jump buffer.
            if (heroInfo.CharacterInfo.Flying && IsFlying &&
                IsBackBufferActive(ActionBackBuffers.Jump, true))
            {
                ToggleFlying();
            }

            _flyDoubleTapAction.Tick(deltaTime, Controller);

            if (heroInfo.HP > 0)
            {
                bool isVamp = CustomGameConfig.Singleton.IsActive(CustomGameSetting.Vampire);

                // The active hero's health refills while in combat. In Vampire mode it refills at
                // any time outside cutscenes and room exits.
                if (InCombat || (isVamp && _currentCutscene == null && !IsDoingRoomExit))
                {
                    (DamageTaker.HealthStat as PlayerHealthStat)?.Tick(deltaTime, HealthRefillDelay, HealthRefillAmount, OnHPRecoveredOverTime);
                }

                // The inactive partner refills with its own delay and amount, except in Vampire
                // mode.
                if (SecondaryPlayer != null && !SecondaryPlayer.Active && !isVamp)
                {
                    (SecondaryPlayer.DamageTaker.HealthStat as PlayerHealthStat)?.Tick(deltaTime, SecondaryPlayer.HealthRefillDelay, SecondaryPlayer.HealthRefillAmount, OnHPRecoveredOverTime);
                }

                if (HasControl)
                {
                    TeamHelp teamHelp = ShouldDoTeamPassiveAction();
                    if (teamHelp != TeamHelp.None)
                    {
                        // The TeamSwap buffer is cleared before the target check. If the action
                        // needs a target and none is found, the press is dropped rather than kept
                        // for a later frame.
                        ClearBackBuffer(ActionBackBuffers.TeamSwap);

                        if (TeamSwapTarget == null)
                        {
                            // A target already set on an earlier frame is reused until
                            // _teamSwapTargetTimer expires below.
                            TeamSwapTarget = FindEnemyInFront();
                        }

                        var secondaryAction = SecondaryPlayer.GetSwapAction(teamHelp, TeamSwapTarget);
                        if (TeamSwapTarget != null || !secondaryAction.RequiresTarget)
                        {
                            DoTeamHelp(teamHelp);

                            if (teamHelp == TeamHelp.TeamSpecial)
                            {
                                StartSpecial(true);
                            }

                            // Only the authority sends the assist over the network. The teamHelp
                            // check is always true at this point, because of the outer test.
                            if ((RemoteRole == Engine.NetworkRole.Authority) && (teamHelp != TeamHelp.None))
                            {
                                SendMessage(this, (int)GameNetworkMessageType.PlayerHeroAssist, new IntNetworkMessageExtraInfo((int)teamHelp), true, true);
                            }
                        }
                    }
                }

                //Regen for active player
                DoRegen(deltaTime);

                //Regen for secondary player
                if (SecondaryPlayer != null && !SecondaryPlayer.Active)
                {
                    // The benched partner regenerates on the active hero's tick, since it is not
                    // active itself.
                    SecondaryPlayer.DoRegen(deltaTime);
                }

                if (HasControl && !_fsm.IsInState(PlayerState.Grabbed))
                {
                    UpdateClimbOutPosition(deltaTime);
                }
            }

            _timeSinceLastAttack += deltaTime;
            // This window is not floored, so it keeps going negative after it closes.
            _heroSwapCancelIntoPowerAttackWindow -= deltaTime;

            // Once the target timer has run out, the stored team-swap target is cleared.
            if (_teamSwapTargetTimer > 0)
            {
                _teamSwapTargetTimer -= deltaTime;
            }
            else if (TeamSwapTarget != null)
            {
                TeamSwapTarget = null;
            }

            Scene2d scene = Scene2d.Active;
            if (scene.CurrentCamera is BeatEmUpCamera)
            {
                // With the beat-em-up camera, the playfield Y boundary is dropped in several
                // cases: on a ledge, waiting, grabbed, during a room exit, or when stunned or
                // knocked back with Z below zero and Z speed below zero. Otherwise the boundary is
                // restored, so the mask is set again every frame.
                if (_fsm.IsInState(PlayerState.PreOnLedge) || _fsm.IsInState(PlayerState.Waiting) || _fsm.IsInState(PlayerState.Grabbed) ||
                    ((_fsm.IsInState(PlayerState.Stunned) || _fsm.IsInState(PlayerState.KnockedBack)) && Position.Z < 0.0f && BodyComponent.Displacement.Speed.Z < 0.0f) ||
                    IsDoingRoomExit)
                {
                    BodyComponent.CollisionMask &= ~CollisionFlag.PlayfieldYBoundary;
                }
                else
                {
                    BodyComponent.CollisionMask |= CollisionFlag.PlayfieldYBoundary;
                }
            }

            UpdateBackBuffers(deltaTime);

            CombatRing.Tick(deltaTime);

            // The bot direction is cleared every frame and is set only by the cheat branch below.
            _playerBotDir = Vector2.Zero;

            if (HasAuthority && !IsDead)
            {
                if (CheatManager.Singleton.GetValue(34) == 2)
                {
                    // Depending on the cheat value, this branch either refills the first action
                    // back buffer when it is empty, or refills the second once it has fallen to -3
                    // or below. Any other nonzero value sets the bot movement direction.
                    if (_actionBackBuffers[0] <= 0) _actionBackBuffers[0] = GameSettings.Singleton.InputBackBufferDuration;
                }
                else if (CheatManager.Singleton.GetValue(34) == 3)
                {
                    if (_actionBackBuffers[1] <= -3) _actionBackBuffers[1] = GameSettings.Singleton.InputBackBufferDuration;
                }
                else if (CheatManager.Singleton.GetValue(34) != 0)
                {
                    _playerBotDir = Vector2.UnitX;
                    if (BodyComponent.CameraCollision.Y != 0)
                    {
                        _playerBotDir = Vector2.UnitX;
                    }
                    else if (BodyComponent.PlayfieldCollision.X != 0)
                    {
                        _playerBotDir = Vector2.One;
                    }
                }
            }

            // The base update runs after all the state, collision and input changes above, so it
            // sees this frame's values.
            base.Tick(deltaTime);

            if (IsInGrabRecovery)
            {
                _grabRecoveryTimer -= deltaTime;
                if (_grabRecoveryTimer < 0)
                {
                    StopGrabRecovery();
                }
            }

            // Combo points expire only while no cutscene is playing, and only when the timer was
            // positive, so a timer at zero leaves the points alone.
            if (_playerInfo != null && ComboPointsExpirationTimer > 0f && _currentCutscene == null)
            {
                ComboPointsExpirationTimer -= deltaTime;
                if (ComboPointsExpirationTimer <= 0f)
                {
                    ComboPoints = 0;
                }
            }

            // This timer stops growing at 10 seconds, which is enough for the double-tap
            // comparison.
            if (_lastShowPlayerIDTime < 10f)
            {
                _lastShowPlayerIDTime += deltaTime;
            }
            if (HasControl)
            {
                if (_spawnIDShowTimer < 2f)
                {
                    _spawnIDShowTimer += deltaTime;
                }
                if (Controller != null && Controller.IsJustTriggered(Controller.ShowPlayerIDAction))
                {
                    // A second press within ShowPlayerIdDoubleTapTimer of the previous one shows
                    // every player's ID. A single press shows only this player's.
                    if (_lastShowPlayerIDTime <= GameSettings.Singleton.ShowPlayerIdDoubleTapTimer)
                    {
                        SendMessageAll((int)GameMessageType.ShowPlayerID, null);
                    }
                    else
                    {
                        SendMessage(this, (int)GameMessageType.ShowPlayerID, null);
                    }
                    _lastShowPlayerIDTime = 0f;
                }
            }
            if (IsOnGround && !IsKO && !IsInStateKO)
            {
                // On the ground, a running cutscene forces the active hero into Waiting. Otherwise
                // a pending celebration starts. Landing always re-enables the double jump.
                if (_currentCutscene != null && !_fsm.IsInState(PlayerState.Waiting) && IsActivePlayerObject)
                {
                    _fsm.ChangeState((byte)PlayerState.Waiting);
                }
                else if (_shouldCelebrate)
                {
                    _fsm.ChangeState((byte)PlayerState.Celebrate);
                }
                _isDoubleJump = false;
            }

            // The spawn drop-in ends once the player is grounded, moved less than 16 units on Z
            // last frame, and is visible on screen. Until then the half-screen crush case above is
            // ignored.
            if (IsOnGround && Math.Abs(BodyComponent.PreviousDisplacement.Z) < 16f && IsVisibleOnScreen && _spawnDroppingIn)
            {
                _spawnDroppingIn = false;
            }
        }

        protected virtual void OnHPRecoveredOverTime()
        {
        }

        public void ToggleFlying()
        {
            // The jump buffer is cleared first so the same press is not also taken as a jump.
            // Speeds are set up after the flag flips so they match the new mode.
            ClearBackBuffer(ActionBackBuffers.Jump);
            IsFlying = !IsFlying;
            FlyingHelper.SetupFlyingSpeeds(this);
        }

        protected bool IsTargetInTeamSwapRange(Enemy target)
        {
            // The distance includes the Z component.
            return (target.Position - Position).Length() <= GameSettings.Singleton.DamagedTargetMaxRange;
        }

        public virtual void Activate(Player oldHero, Enemy target, TeamHelp teamHelp = TeamHelp.TeamSwap)
        {
            _log.Info("[Hero] Activate " + (CurrentHeroInfo?.ToString() ?? "NULL"));
            // The collision manager is told to invalidate this object before its position and
            // state change below.
            Scene2d.Active.CollisionManager.InvalidateGameObject(this);

            bool doSwapInFX = false;

            if (Animator.AnimationData != null && Animator.AnimationData.HasIndexedShader)
            {
                Animator.CurrentShaderPaletteIndex = CurrentHeroInfo.PaletteIndex;
            }
            // These resets clear attack-chain and swap state from the hero's previous turn.
            // _stateBeforeDeactivated was saved by Deactivate.
            _oldEnergy = -1;
            _stateBeforeDeactivated = (byte)PlayerState.Null;
            _heroSwapAttacked = false;
            _timeSinceLastAttack = GameSettings.Singleton.HeroSwapAttackLinkTimeWindow;
            _heroSwapCancelIntoPowerAttackWindow = GameSettings.Singleton.HeroSwapCancelIntoPowerAttackTimeWindow;

            _currentAttackStep = 0;

            if (oldHero == null)
            {
                // Without an outgoing hero, facing follows the camera's horizontal direction.
                // Otherwise facing is copied, and position is copied too unless the swap replaces
                // a dead hero.
                HorizontalFlipped = (Engine.Scene.Scene2d.Active.CurrentCamera.HorizontalDirection < 0);
            }
            else
            {
                HorizontalFlipped = oldHero.HorizontalFlipped;
                if (teamHelp != TeamHelp.DeadHero)
                {
                    Position = oldHero.Position;
                }
                // The swap-in effect plays only for a live swap through team help, and not when
                // PlayerInfo.JustSwapped is already set.
                doSwapInFX = ((teamHelp != TeamHelp.DeadHero) && (teamHelp != TeamHelp.None) && !PlayerInfo.JustSwapped);
            }

            // Back buffers are cleared before the state is selected, so inputs from the previous
            // hero do not carry over.
            Active = true;
            ClearBackBuffers();
            SelectActivatedState(oldHero, target, teamHelp);

            if (doSwapInFX)
            {
                // The effect is centred on the current animation frame, read after
                // SelectActivatedState has run.
                _swapInFX.SetPosition(Position.To2D() + Animator.GetCurrentFrameRect(false).Center.ToVector2());
                _swapInRenderPriority = this.GetRenderPriority();
                _swapInFX.Reset();
                _swapInFX.Visible = true;

                _heroSwapTrail.Start(_spawnOutFlash.Colors, true);
            }
            else
            {
                _swapInFX.Stop();
                _swapInFX.Visible = false;
                _heroSwapTrail.Stop();
            }

            // A slowed hero brought in without team help shows the slowed effect again. Deactivate
            // despawned it.
            if (teamHelp == TeamHelp.None && StatusEffectList.HasStatusEffect(StatusEffectType.Slowed))
            {
                ShowSlowVFX();
            }

            if (oldHero != null)
            {
                // When JustSwapped is set, the ID display timer restarts and a faint white flash
                // plays at 1/30 second steps.
                if (PlayerInfo.JustSwapped)
                {
                    _spawnIDShowTimer = 0f;
                    _tintedFlashFX.Start(TintedFlashMode.Flash, Color.White.WithAlpha(0.1f), 2f, 1f / 30f, null);
                    SyncOverlay();
                }

                // The swap sound comes from the outgoing hero's character info, keyed by the
                // incoming character.
                AudioManagerBase.Singleton.PlaySound(oldHero.CurrentCharacterInfo.GetHeroSwapSound(CurrentCharacterInfo), -1);
            }
        }

        public virtual void Deactivate()
        {
            _log.Info("[Hero] Deactivate " + (CurrentHeroInfo?.ToString() ?? "NULL"));
            TeamSwapTarget = null;
            _teamSwapTargetTimer = 0.0f;
            // The current state is saved before the switch to Inactive. Activate resets it to
            // Null.
            _stateBeforeDeactivated = _fsm.CurrentState;
            _currentAttackStep = 0;

            IsFlying = false;

            _slowedFX?.Despawn();
            _cosmicHoldFX?.Despawn();

            _fsm.ChangeState((byte)PlayerState.Inactive);
        }
        #endregion

        #region Ground Impact

        /// <summary>
        /// Empties the list that ApplyGroundImpact checks to skip enemies.
        /// </summary>
        public void ClearGroundImpactTargets()
        {
            _groundImpactTargets.Clear();
        }

        public void ApplyGroundImpact(Vector2 reach, float freezeDuration)
        {
            // Set to false while hits are applied and back to true at the end. An exception in the
            // loop would leave it false.
            _canCurrentlyBeFrozen = false;

            // The larger reach axis makes a quick circle test before the ellipse test. Reach (40,
            // 20) gives 1600.
            var reachSquared = (float)Math.Pow(Math.Max(reach.X, reach.Y), 2);

            if (!string.IsNullOrEmpty(CurrentCharacterInfo?.AirAttackGroundImpactFXPath))
            {
                // The impact effect is placed at floor height ignoring pits, nudged by 0.05 on Y.
                GameObjectPoolManager.Singleton.SpawnObject(
                    CurrentCharacterInfo.AirAttackGroundImpactFXPath, 
                    Position.To2D().WithZ(BodyComponent.FloorHeightIgnoringPits) + Vector3.UnitY * 0.05f);
            }

            var enemiesOnScene = Scene.GetGameObjectsOfType<Enemy>();

            foreach (var enemy in enemiesOnScene)
            {
                if (!enemy.CanBeGroundHitByDiveKick || _groundImpactTargets.Contains(enemy))
                {
                    continue;
                }

                // hasHitbox stays true only when the enemy has no vulnerability boxes.
                // hasOnlyShieldbox stays true when every box is a shield box. Enemies with no
                // boxes, and the current grab target, are skipped.
                bool hasHitbox = true;
                bool hasOnlyShieldbox = true;
                for (int index = 0; index < enemy.GetVulnerabilityBoxCount(); index++)
                {
                    if (!enemy.IsShieldBox(index))
                    {
                        hasOnlyShieldbox = false;
                    }
                    hasHitbox = false;
                }

                if (hasHitbox || enemy == GrabTarget)
                {
                    continue;
                }

                if (hasOnlyShieldbox)
                {
                    // A shield-only enemy blocks the impact regardless of distance.
                    var dmgInfo = CurrentAttack.GenerateDamageInfo(this);
                    var attackResult = new AttackResultEx(enemy, dmgInfo);
                    enemy.BlockIncomingAttack(dmgInfo, attackResult);
                }
                else
                {
                    // A hit needs three checks: planar distance inside the squared reach, enemy Z
                    // below the player's Z plus the configured impact height, and the ellipse test
                    // around the player.
                    if ((enemy.Position2D - Position2D).LengthSquared() < reachSquared && enemy.Position.Z < Position.Z + GameSettings.Singleton.DiveKickGroundImpactHeight && 
                        EllipseCollisionManager.Singleton.Collide(Position.X, Position.Y, reach.X, reach.Y, enemy.Position.X, enemy.Position.Y, 1))
                    {
                        var dmgInfo = CurrentAttack.GenerateDamageInfo(this);
                        if (!enemy.IsCurrentlyArmored && enemy.FaceInstigatorOnHit)
                        {
                            enemy.Face(this);
                        }
                        // The caller's freeze duration replaces the one from the attack's damage
                        // info.
                        dmgInfo.FreezeDuration = freezeDuration;

                        var attackResult = enemy.ApplyAttackDirect(Position, dmgInfo);
                        if (attackResult != null && attackResult.Result != 3 && 
                            !CurrentAttack.KnockdownType.IsEmpty && enemy.CanKnockdown)
                        {
                            // The knockdown pushes away from the player along the planar
                            // direction. The result value 3 skips it, as does an attack with no
                            // knockdown type.
                            enemy.SetKnockdownDirection((enemy.Position - Position).ToVector2().NormalizedOrZero());
                        }
                    }
                }
            }

            _canCurrentlyBeFrozen = true;
        }

        #endregion

        #region Special Team Up Hold
        private void UpdateSpecialHold(float deltaTime)
        {
            // Hold progress needs the button held and enough energy for the special. Losing the
            // holdable state ends the hold.
            if (_specialIsHeld && HasEnergyRequired(_specialAttack.EnergyCost, true))
            {
                // Check state
                if (IsInSpecialHoldableState)
                {
                    // If the player just started holding this, play the preview animation
                    if (!_specialWasHeld)
                    {
                        ForceStartTintedFlashEffect(_specialPressFlash, TintedFlashLoopType.ForwardBackward);
                    }
                    // If the player has finished the animations, change the flash to mark readiness for team up
                    else if (!_specialWasAlreadyReleased && _isSpecialReadyForTeamUp)
                    {
                        if (!_tintedFlashFX.Active || _tintedFlashFX.Animation != _specialTeamReadyFlash)
                        {
                            StartTintedFlashEffect(_specialTeamReadyFlash, TintedFlashLoopType.Forever);
                        }
                    }

                    // The hold timer grows only while held in a holdable state with enough energy.
                    _specialHoldTimer += deltaTime;

                    // If the player kept holding long enough, flag them as team up ready
                    if (!_specialWasAlreadyReleased && _specialHoldTimer >= GameSettings.Singleton.SpecialTeamUpHoldDuration && 
                        (!_isSpecialReadyForTeamUp || !_specialTeamUpWaitingIDs.Contains(PlayerInfo.PlayerID)))
                    {
                        // Join is broadcast on reaching the hold duration, and again if this
                        // player's ID is missing from the waiting list while already flagged
                        // ready.
                        SendMessageAll((int)GameNetworkMessageType.TeamSpecialJoin, null, true, true);
                        _isSpecialReadyForTeamUp = true;
                    }
                }
                else
                {
                    // Not allowed to hold anymore, stop
                    StopSpecialHold();
                }
            }

            if (_specialWasAlreadyReleased)
            {
                // After a release, the hold is cleared once the button is up, and the ready flash
                // is stopped.
                if (!_specialIsHeld) StopSpecialHold();
                if (_tintedFlashFX.Active && _tintedFlashFX.Animation == _specialTeamReadyFlash) StopTintedFlashEffect();
            }

            // The team HUD appears only with more than one player. Its animation switches once
            // more than one player is waiting.
            bool shouldDisplaySpecialHUD = _specialIsHeld && !_specialWasAlreadyReleased && Scene2d.Active.Players.Count > 1;
            string textureName = _specialTeamUpWaitingIDs.Count > 1 ? "Teamattack2" : "Teamattack1";

            if (shouldDisplaySpecialHUD)
            {
                if (_specialHUDAnimator.CurrentAnimationName != textureName || !_specialHUDAnimator.Visible)
                {
                    _specialHUDAnimator.Visible = true;
                    _specialHUDAnimator.CurrentAnimationName = textureName;
                    _specialHUDAnimator.Reset();
                }
            }
            else if (!shouldDisplaySpecialHUD && _specialHUDAnimator.Visible)
            {
                _specialHUDAnimator.Visible = false;
            }

            if (shouldDisplaySpecialHUD)
            {
                // Alpha is (timer - delay) / duration, clamped to 0..1. With delay 0.2, duration
                // 1.0 and timer 0.7, alpha is 0.5.
                _specialHUDAnimator.AnimColor = Color.White.WithAlpha(((_specialHoldTimer - GameSettings.Singleton.SpecialTeamUpHoldDelay) / GameSettings.Singleton.SpecialTeamUpHoldDuration).Clamp(0f, 1f));
            }
            _specialHUDAnimator.Tick(deltaTime);
        }

        public void StopSpecialHold(bool shouldWithdraw = true)
        {
            // Withdraw is sent only if this player had joined. Passing false skips it but still
            // resets all hold state.
            if (shouldWithdraw && _isSpecialReadyForTeamUp)
            {
                SendMessageAll((int)GameNetworkMessageType.TeamSpecialWithdraw, null, false, false);
            }

            if (_tintedFlashFX.Active && _tintedFlashFX.Animation == _specialTeamReadyFlash)
            {
                StopTintedFlashEffect();
            }

            _specialHoldTimer = 0f;
            _specialWasAlreadyReleased = false;
            _isSpecialReadyForTeamUp = false;
            _specialTeamUpWaitingIDs.Clear();
        }
        #endregion

        #region Special Activation Freeze

        /// <summary>
        /// Request the game to freeze frame
        /// </summary>
        public void RequestSpecialActivationFreeze()
        {
            // Only sets a flag. TickFreezeFrame or InitiateSpecialActivationFreeze acts on it
            // later.
            if (!CanSpecialActivationFreeze)
            {
                return;
            }
            if (_specialActivationFreezeFrameRequested)
            {
                return;
            }
            _specialActivationFreezeFrameRequested = true;
        }

        /// <summary>
        /// Begin freezing the game, setting timings and holding attack animations
        /// </summary>
        public void InitiateSpecialActivationFreeze()
        {
            // A freeze starts only when the scene is not already frozen. Otherwise the request is
            // kept, and TickFreezeFrame starts it once the current freeze ends.
            if (Scene2d.Active.FreezeFrameDuration <= 0)
            {
                OnSpecialActivationFreezeStarted();
                Scene2d.Active.FreezeFrameDuration = GameSettings.Singleton.TeamSpecialActivationFreezeFrameDuration;
            }
            else
            {
                RequestSpecialActivationFreeze();
            }
        }

        /// <summary>
        /// Set the freeze indicator flags
        /// </summary>
        public void OnSpecialActivationFreezeStarted()
        {
            // The Initiated flag stops TickFreezeFrame from starting the same freeze again while
            // it runs.
            _specialActivationCanHoldFrame = true;
            _specialActivationFreezeFrameRequested = false;
            _specialActivationFreezeFrameActive = true;
            _specialActivationFreezeFrameInitiated = true;
            _specialActivationFreezeFrameTimer = 0.0f;
        }

        /// <summary>
        /// Stop freezing the game, resetting the flags and timers if any
        /// </summary>
        public void StopSpecialActivationFreeze()
        {
            _specialActivationFreezeFrameRequested = false;
            _specialActivationFreezeFrameActive = false;
            _specialActivationFreezeFrameInitiated = false;
            _specialActivationCanHoldFrame = false;

            _isSpecialReadyForTeamUp = false;

            // Unpauses the player, which TickFreezeFrame paused when the animation finished. The
            // dim is cleared only when the dim effect is configured.
            Paused = false;

            if (GameSettings.Singleton.SpecialActivationScreenDimInOutDuration > 0.0f)
            {
                Engine.Scene.Scene2d.Active.BackgroundAmbientColor = Color.Transparent;
            }

            AnimationOffset = Vector3.Zero;
            _specialSparkFX = null;
        }

        /// <summary>
        /// Update this player's freeze state, called within Scene if frozen
        /// </summary>
        /// <param name="deltaTime">Time elapsed since last frame</param>
        public override void TickFreezeFrame(float deltaTime)
        {
            base.TickFreezeFrame(deltaTime);
            // Back buffers keep updating during a freeze so presses are not lost.
            UpdateBackBuffers(deltaTime);

            // Begin a freeze if requested and not active or initiated
            if (!_specialActivationFreezeFrameActive && !_specialActivationFreezeFrameInitiated && _specialActivationFreezeFrameRequested)
            {
                OnSpecialActivationFreezeStarted();
            }

            // While this player's freeze is active, its visuals keep animating though the scene is
            // frozen.
            if (_specialActivationFreezeFrameActive)
            {                
                TintedFlashEffect.Tick(deltaTime);
                _overlay?.Tick(deltaTime);
                _equipmentOverlay?.Tick(deltaTime);
                foreach (var component in _components.OfType<OverlayComponent>())
                {
                    component.Tick(deltaTime);
                }

                Animator.Tick(deltaTime);
                _shadow.Tick(deltaTime);
                _shadowEquipment?.Tick(deltaTime);
            }

            if (_specialActivationFreezeFrameActive)
            {
                // Pause the game once the player animation is over
                if (Animator.Finished && !Paused)
                {
                    Paused = true;
                }

                // Advance the effect timer
                _specialActivationFreezeFrameTimer += deltaTime;

                // Update the screen background dim effect
                float dimTime = GameSettings.Singleton.SpecialActivationScreenDimInOutDuration;
                if (dimTime > 0.0f)
                {
                    // The dim fades in over dimTime during the first half and fades out as the end
                    // nears. With duration 2 and dimTime 0.25, t is 0.4 at 0.1s, 1 in the middle
                    // and 0.4 at 1.9s.
                    float t = _specialActivationFreezeFrameTimer < GameSettings.Singleton.TeamSpecialActivationFreezeFrameDuration * 0.5f
                        ? (_specialActivationFreezeFrameTimer / dimTime).Clamp(0.0f, 1.0f)
                        : ((GameSettings.Singleton.TeamSpecialActivationFreezeFrameDuration - _specialActivationFreezeFrameTimer) / dimTime).Clamp(0.0f, 1.0f);
                    Engine.Scene.Scene2d.Active.BackgroundAmbientColor = Color.Black.WithAlpha(t * GameSettings.Singleton.SpecialActivationScreenDimOpacity);
                }

                // Update the spark FX used by the specific heroes
                if (_specialSparkFX != null && _specialSparkFX.Active)
                {
                    _specialSparkFX.Tick(deltaTime);
                }
            }
            // When the scene freeze runs out, the active freeze is torn down first, then any
            // pending request starts a new one.
            if (Scene2d.Active.FreezeFrameDuration <= 0)
            {
                if (_specialActivationFreezeFrameActive)
                {
                    StopSpecialActivationFreeze();
                }
                if (_specialActivationFreezeFrameRequested)
                {
                    InitiateSpecialActivationFreeze();
                }
            }
        }


        private void RenderHeroSwapFX(bool flash, float priority)
        {
            // The palette is switched to the silhouette only while the trail renders, then the
            // previous palette is restored.
            int palette = Animator.CurrentShaderPaletteIndex;
            Animator.CurrentShaderPaletteIndex = _silhouettePaletteID;
            _heroSwapTrail.Render(priority);
            Animator.CurrentShaderPaletteIndex = palette;
        }
        #endregion

        #region MetaProperty Members & Overrides
        public override bool ConditionalPropertyVisible(string propertyName)
        {
            // These four speed properties are always hidden. Every other name is left to the base
            // class.
            if (propertyName == "WalkSpeed" || propertyName == "WalkAcceleration" || propertyName == "RunSpeed" || propertyName == "RunAcceleration")
            {
                return false;
            }

            return base.ConditionalPropertyVisible(propertyName);
        }
        #endregion

        #region Private Helpers

        /// <summary>
        /// Setup the next roomExitStep.
        /// </summary>
        private void SetupRoomExitStep()
        {
            if (!IsDoingRoomExit)
            {
                return;
            }
            if (_currentRoomExit.RoomExitSteps.Count == 0)
            {
                // No room exit step, make them walk to the right to escape
                _roomExitTarget = Position2D.WithX(Scene2d.Active.PlayfieldSize.X + 100);
                return;
            }
            // Starting at the current step, each step draws a fresh random point. The first point
            // ahead of the player on X is chosen, or the last step's point if none is ahead.
            for (int index = _roomExitStep; index < _currentRoomExit.RoomExitSteps.Count; index++)
            {
                Vector2 target = _currentRoomExit.RoomExitSteps[index].Zone.GetRandom();
                if (index == _currentRoomExit.RoomExitSteps.Count - 1 || target.X > Position.X)
                {
                    _roomExitStep = index;
                    _roomExitTarget = target;
                    // KeepPreviousY keeps the player's current Y, so only X comes from the zone.
                    if (_currentRoomExit.RoomExitSteps[index].KeepPreviousY)
                    {
                        _roomExitTarget = _roomExitTarget.WithY(Position.Y);
                    }
                    break;
                }
            }
        }

        #endregion
    }
}
