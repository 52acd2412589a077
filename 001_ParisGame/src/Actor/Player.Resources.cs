using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Combat;
using Paris.Engine.Damage;
using Paris.Engine.Data;
using Paris.Engine.Gameplay;
using Paris.Engine.GameObject;
using Paris.Engine.Graphics;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Helper;
using Paris.Engine.Input;
using Paris.Engine.Messaging;
using Paris.Engine.Physic;
using Paris.Engine.Player;
using Paris.Engine.Scene;
using Paris.Engine.Stages;
using Paris.Engine.Types;
using Paris.Game.Attacks;
using Paris.Game.Combat;
using Paris.Game.Data;
using Paris.Game.Effects;
using Paris.Game.System;
using System;
using System.IO;
using Paris.Engine.Audio;
#if PARIS_MANAGED_FNA 
using Microsoft.Xna.Framework.Input;
#elif DX
#endif

namespace Paris.Game.Actor
{
    public partial class Player : Character, IPlayer, IFlying, ITrigger3DActivator
    {
		public override void AnimationCustomMessageReceived(Animator2d animator, AnimationCustomMessage message)
		{
			base.AnimationCustomMessageReceived(animator, message);
			switch (message.Type)
			{
				case CustomMessageTypes.CombatReactionAnimationMessage :
				{
					var reactionData = message.GetData<CombatReactionAnimationMessageData>();
					if (reactionData == null)
						return;

					switch (reactionData.ReactionState)
					{
						case CombatReactionAnimationMessageData.Reaction.HoldFrame :
							if (_specialActivationFreezeFrameActive && _specialActivationCanHoldFrame)
							{
								Paused = true;
							}
							break;
						case CombatReactionAnimationMessageData.Reaction.Throw :
							if (HasAuthority && (_fsm.IsInState(PlayerStates.GrabHold) || _fsm.IsInState(PlayerStates.GrabThrow)) && GrabTarget != null)
							{
								Vector3? anchorPoint = GetAnchorPoint(reactionData.Anchor, true, true);
								var phoenix = this as Phoenix;
								if (phoenix != null && phoenix.GetGrabVictimOffset().LengthSquared() > 400)
								{
									anchorPoint = null;
								}
								GrabTarget.DoThrow(anchorPoint);
								StopGrab(StopGrabReason.VictimNormalReaction);
							}
							break;
						case CombatReactionAnimationMessageData.Reaction.MoveLanded :
							_moveLanded = true;
							BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.MaxSpeed.WithX(0);
							if (_fsm.CurrentState == PlayerStates.Dodge)
							{
								BodyComponent.Displacement.Acceleration = BodyComponent.Displacement.Acceleration.WithX(GameSettings.Singleton.DodgeDeceleration);
							}
							break;
					}
					break;
				}
				case CustomMessageTypes.ThrowReactionAnimationMessage :
				{
					if ((_fsm.IsInState(PlayerStates.GrabHold) || _fsm.IsInState(PlayerStates.GrabStart) || _fsm.IsInState(PlayerStates.GrabMove) || _fsm.IsInState(PlayerStates.GrabThrow)) && GrabTarget != null)
					{
						var throwData = message.GetData<ThrowReactionAnimationMessageData>();
						_lastThrowMessageData = throwData;
						bool isFarThrow = this is Phoenix && (GrabTarget.Position - Position).LengthSquared() > 400;
						GrabTarget.SyncThrowReactionMessage(this, throwData, isFarThrow);
					}
					break;
				}
				case CustomMessageTypes.ShakeObjectAnimationMessage :
				{
					var shakeData = message.GetData<ShakeObjectAnimationMessageData>();
					if (shakeData != null && shakeData.ApplyToTarget && GrabTarget != null)
					{
						GrabTarget.ApplyShakeAnimationMessage(shakeData);
					}
					break;
				}
			}
		}
		private void OnLevelCompleted(LevelCompletedExtraInfo levelCompletedExtraInfo)
        {
            // check if we are successful
            if (levelCompletedExtraInfo.MissionClear == true)
            {
                _shouldCelebrate = true;
                if (IsActivePlayerObject)
                {
                    if (levelCompletedExtraInfo != null && levelCompletedExtraInfo.AwardWinnerPlayerID != 255 && PlayerInfo != null)
                    {
                        _shouldCelebrateWithVO = PlayerInfo.PlayerID == levelCompletedExtraInfo.AwardWinnerPlayerID;
                    }
                    else
                    {
                        _shouldCelebrateWithVO = PlayerManager.Singleton.LocalHostPlayer == PlayerInfo;
                    }
                }
            }
        }
        public override bool CanUpdateStatusEffect(StatusEffect statusEffect)
        {
            if (_fsm.IsInState(PlayerStates.KO))
            {
                return false;
            }
            return base.CanUpdateStatusEffect(statusEffect);
        }
        public override void OnStartedStatusEffect(StatusEffect statusEffect)
        {
            //Play Start SFX for Infinite Energy
            if (statusEffect.Type == StatusEffectType.InfiniteEnergy)
            {
                AudioManager.Singleton.PlaySound(CurrentCharacterInfo.InfiniteEnergyStartSound);
            }

            base.OnStartedStatusEffect(statusEffect);
        }
        public override void OnEndedStatusEffect(StatusEffect statusEffect)
        {
            //Play End SFX for Infinite Energy
            if (statusEffect.Type == StatusEffectType.InfiniteEnergy)
            {
                AudioManager.Singleton.PlaySound(CurrentCharacterInfo.InfiniteEnergyEndSound);
            }

            base.OnEndedStatusEffect(statusEffect);
        }
        public override void OnUpdateStatusEffect(StatusEffect statusEffect, float deltaTime)
        {
            //Play Loop SFX for Infinite Energy
            if (statusEffect.Type == StatusEffectType.InfiniteEnergy)
            {
                AudioManager.Singleton.PlaySound(CurrentCharacterInfo.InfiniteEnergyLoopSound);
            }
            base.OnUpdateStatusEffect(statusEffect, deltaTime);
        }
        public void StartGrabReaction()
        {
            _fsm.ChangeState(PlayerStates.StartGrabReaction);
        }
        protected Enemy FindEnemyInFront()
        {
            float halfWidth = 80;
            float halfHeight = 32;
            float halfDepth = 32;
            Enemy result = null;
            var minLengthSq = float.MaxValue;

            foreach (Enemy enemy in Scene.GetGameObjectsOfType<Enemy>())
            {
                if (enemy.Active && enemy.IsDead == false && enemy.IsVisibleOnScreen)
                {
                    // bounding box in front of player
                    Vector3 vector = (Position - enemy.Position);
                    var inFront = IsFacing(enemy);
                    if ((Math.Abs(vector.X) < halfWidth
                        && Math.Abs(vector.Y) < halfHeight
                        && Math.Abs(vector.Z) < halfDepth) && inFront)
                    {
                        // get closest to scene point
                        var lengthSq = vector.LengthSquared();
                        if (lengthSq < minLengthSq)
                        {
                            result = enemy;
                            minLengthSq = lengthSq;
                        }
                    }
                }
            }

            return result;
        }
        public override void Kill()
        {
            if (!IsInStateKO)
            {
                base.Kill();

                if (ProcessKill)
                    _fsm.ChangeState(PlayerStates.Death);
            }
        }
        protected bool ShouldDoBackAttack()
        {
            // back attack only if next hero can fight
            if (!HeroReadyForTeamSwapOrHelp((PlayerInfo.CurrentHeroIndex + 1) % PlayerInfo.HeroLimit))
            {
                return false;
            }

            var enemies = Scene.GetGameObjectsOfType<Enemy>();

            Rectangle backRegion = new Rectangle(
                (int)(HorizontalFlipped ? Position.X + 1 : Position.X - GameSettings.Singleton.BackAttackBackDetectionLength - 1),
                (int)(Position.Y + GameSettings.Singleton.BackAttackBackDetectionDepth.Min),
                (int)GameSettings.Singleton.BackAttackBackDetectionLength,
                (int)GameSettings.Singleton.BackAttackBackDetectionDepth.Spread);
            Enemy newTeamSwapTarget = null;
            foreach (Enemy enemy in enemies)
            {
                float heightDelta = (enemy.Position.Z - Position.Z);                
                if (enemy.CanBeTargeted 
                    && enemy.IsFacing(this) 
                    && !enemy.IsDead
                    && Math.Abs(heightDelta) < 32
                    && backRegion.Contains(enemy.Position2D) )
                 {
                    newTeamSwapTarget = enemy;
                    break;
                }
            }

            if (newTeamSwapTarget != null)
            {
                TeamSwapTarget = newTeamSwapTarget;
                return true;
            }
            return false;
        }
        public override void StopAttack(bool isContinuingAttack = false)
        {
            _currentTeamSwapSettings = null;

            if (UsePassiveOnFirstMeleeAttack && IsPassiveAbilityReady && IsPassiveUnlocked && !IsInSpecialAttack)
            {
                if (CurrentAttack?.ProjectileAttackSteps.Count == 0)
                {
                    ConsumePassiveAbility(false);
                }
            }
            base.StopAttack(isContinuingAttack);
        }
        public bool HasEnergyRequired(int energyCost, bool isSpecial = false)
        {
            return (isSpecial && CustomGameConfig.Singleton.IsActive(CustomGameSetting.OldSchoolSuper))
                ? CurrentHeroInfo.HP > GameSettings.Singleton.OldSchoolSuperCost
                : CurrentHeroInfo.Energy >= (int)(energyCost * CurrentHeroInfo.EnergyCost) || HasInfiniteEnergy;
        }
        public bool TryConsumeEnergy(int energyCost, bool isSpecial = false)
        {
            if (HasAuthority == false)
                return false;

            if (_spawnDroppingIn)
                return false;

            if (HasEnergyRequired(energyCost, isSpecial))
            {
                if (!HasInfiniteEnergy)
                {
                    if (isSpecial && CustomGameConfig.Singleton.IsActive(CustomGameSetting.OldSchoolSuper))
                    {
                        CurrentHeroInfo.HP = Math.Max(CurrentHeroInfo.HP - GameSettings.Singleton.OldSchoolSuperCost, 0);
                    }
                    else
                    {
                        CurrentHeroInfo.Energy = Math.Max(CurrentHeroInfo.Energy - (int)(energyCost * CurrentHeroInfo.EnergyCost), 0);
                    }
                }
                
                return true;
            }
            
            if (CurrentCharacterInfo != null)
            {
                if (!AudioManager.Singleton.IsSoundPlaying(CurrentCharacterInfo.EnergyBarDepletedSound))
                {
                    AudioManager.Singleton.PlaySound(CurrentCharacterInfo.EnergyBarDepletedSound);
                }
            }
            PlayerInfo.Controller?.SetRumble(RumbleLevel.Light, 0.3f);
            MessageSystem.Singleton.SendMessage(null, (uint)GameMessages.PlayerEnergyLack, new PlayerMessageExtraInfo() { PlayerInfo = PlayerInfo });
            return false;
        }
        public bool HasAmmoRequired(int ammoCost)
        {
            return Ammo >= ammoCost || HasInfiniteAmmo;
        }
        public virtual bool TryConsumeAmmo(int ammoCost = 1)
        {
            if (HasAuthority == false)
                return false;

            if (_spawnDroppingIn)
                return false;

            if (HasAmmoRequired(ammoCost))
            {
                if (!HasInfiniteAmmo)
                {
                    CurrentHeroInfo.Ammo = Math.Max(CurrentHeroInfo.Ammo - ammoCost, 0);
                    CurrentHeroInfo.AmmoRefillCooldown = CurrentHeroInfo.Ammo == 0 ? CurrentHeroInfo.CharacterInfo.FullAmmoCooldown : CurrentHeroInfo.CharacterInfo.SingleAmmoCooldown;
                    if (CurrentHeroInfo.Ammo == 0)
                    {
                        MessageSystem.Singleton.SendMessage(null, (uint)GameMessages.PlayerAmmoEmpty, new PlayerMessageExtraInfo() { PlayerInfo = PlayerInfo });
                    }
                }

                return true;
            }

            if (CurrentCharacterInfo != null)
            {
                if (!AudioManager.Singleton.IsSoundPlaying(CurrentCharacterInfo.AmmoDepletedSound))
                {
                    AudioManager.Singleton.PlaySound(CurrentCharacterInfo.AmmoDepletedSound);
                }
                if (!AudioManager.Singleton.IsSoundPlaying(MenuSettings.Singleton.PlayerAmmoDepletedSound))
                {
                    AudioManager.Singleton.PlaySound(MenuSettings.Singleton.PlayerAmmoDepletedSound);
                }

                PlayerInfo.Controller?.SetRumble(RumbleLevel.Light, 0.3f);

                MessageSystem.Singleton.SendMessage(null, (uint)GameMessages.PlayerAmmoLack, new PlayerMessageExtraInfo() { PlayerInfo = PlayerInfo });
            }
            return false;
        }
        public bool TryStartAttack(PlayerAttackStats attack, bool isSpecial = false)
        {
            if (HasAuthority == false)
                return false;

            if (attack == null || _spawnDroppingIn)
                return false;

            return TryConsumeEnergy(attack.EnergyCost, isSpecial);
        }
        public bool TryStartPowerAttack(PlayerAttackStats attack)
        {
            if (HasAuthority == false)
                return false;

            if (attack == null || _spawnDroppingIn)
                return false;

            return TryConsumeAmmo(attack.AmmoCost);
        }
        protected virtual bool HandleJumpAttack()
        {
            if (ShouldRiseAttack())
            {
                _fsm.ChangeState(PlayerStates.RiseKick);
                return true;
            }

            if (ShouldAttack() && TryStartAttack(GetAirAttack()))
            {
                _fsm.ChangeState(PlayerStates.FallingAttack);
                return true;
            }

            return false;
        }
        public void SetupCheckHeavyAttack()
        {
            _initialInputDir = GetDirection();
            _isWaitingToReleaseInputDir = false;
        }
        public virtual bool CheckHeavyAttack(float deltaTime, bool onlyTestRiseKick = false, bool inRecoveryOnly = false)
        {
            if (HasAuthority == false)
                return false;

            if (_isWaitingToReleaseInputDir)
            {
                var currentInputDir = GetDirection();
                if (currentInputDir == Vector2.Zero || ((Math.Abs(_initialInputDir.Y) >= Math.Abs(_initialInputDir.X) && Math.Abs(currentInputDir.Y) < Math.Abs(currentInputDir.X)) || (Math.Abs(_initialInputDir.X) >= Math.Abs(_initialInputDir.Y) && Math.Abs(currentInputDir.X) < Math.Abs(currentInputDir.Y))))
                {
                    _isWaitingToReleaseInputDir = false;
                }
            }

            if (_isWaitingToReleaseInputDir == false)
            {
                var testCooldownEndTime = inRecoveryOnly ? (CurrentAttackPhase == AttackPhase.Recovery) : (CurrentAttackPhase == AttackPhase.Recovery || CurrentAttackPhase == AttackPhase.Idle || CurrentAttackDamageInfo == null || CurrentAttackDamageInfo.HasHit);
                if (onlyTestRiseKick == false && ShouldHeavyAttack())
                {
                    if (IsFrozen == false && IsOnGround && testCooldownEndTime)
                    {
                        if (CurrentPlayerAttack == null || CurrentPlayerAttack.IsCancelable)
                        {
                            var inputDir = GetDirection();
                            if (inputDir.LengthSquared() == 0)
                            {
                                inputDir = IsFacingRight ? Vector2.UnitX : -Vector2.UnitX;
                            }

                            if (TryStartAttack(_heavySwingAttack))
                            {
                                if (inputDir.X != 0)
                                {
                                    HorizontalFlipped = inputDir.X < 0;
                                }
                                StartHeavySwing();
                            }
                        }
                    }
                }
                if (_fsm.HasChanged)
                {
                    return true;
                }
            }
            return false;
        }
        public void HandleMeleeDeflect()
        {
            // Check if the player is attacking with a melee attack first : If not no need to check
            var playerBox = GetAttackBox(0);

            if (!playerBox.IsEmpty)
            {
                var projectilesInScene = Scene2d.Active.GetGameObjectsOfType<Projectile>();
                foreach (Projectile projectile in projectilesInScene)
                {
                    if (projectile.CanBeDeflectedByMelee && (projectile.GetAttackBoxDefaultType() & GameObject2d.AttackType.Melee) != 0)
                    {
                        // Target: projectile's attack box, checking only melees

                        var projectileMeleeBox = projectile.GetVulnerabilityBox(0);
                       

                        // Ensure the projectile is in a good state to be deflected

                        var projectileDirection = projectile.BodyComponent.Displacement.Speed.NormalizedOrZero();
                        if (Vector3.Dot(Vector3.UnitX * (HorizontalFlipped ? -1 : 1), projectileDirection) < 0.6f) // Checks if projectile is traveling towards the player
                        {
                            if (projectileMeleeBox.Intersects(playerBox))
                            {
                                // Simple check : We consider that both depths have the same depth (a projectile cannot move on Depth, and a melee attack is not meant to go far on a Depth)
                                Range attackDepth = CurrentAttack.Depth.Offset(Position.Y);
                                Range projectileDepth = projectile.Get3DVulnerabilityBoxDepth(0);
                                if (attackDepth.Intersects(projectileDepth)) {
                                    Vector3 deflectPosition = new Vector3(Rectangle.Intersect(projectileMeleeBox, playerBox).X, ParisMath.GetRandom(Math.Max(attackDepth.Min, projectileDepth.Min), Math.Min(attackDepth.Max, projectileDepth.Max)), projectile.Position.Z);
                                    // Launch the deflect
                                    projectile.Deflect(this,true);
                                }
                            }
                        }
                    }
                }
            }
        }
        private void StartGrabReactionRecurringDamage(bool removeGravity = true)
        {
            if (HasAuthority)
            {
                _currentHitReceivedResult = _pendingHitReceivedResult;
                Replication.ReplicateCurrentHitReceivedResult = true;
            }

            if (removeGravity == true)
            {
                BodyComponent.Displacement.ResetSpeed();
            }
            else
            {
                BodyComponent.Displacement.Acceleration = Vector3.UnitZ * GravityAcceleration;
                BodyComponent.Displacement.MaxSpeed = Vector3.UnitZ * GravityMaxSpeed;
            }

            if (HasAuthority)
            {
                _grabReactionDuration = float.IsInfinity(_recurringDamageDelay) ? float.PositiveInfinity : _recurringDamageDelay * _recurringDamageCount;
                _grabReactionDurationMaxTimeRemoved = _grabReactionDuration * (1 - GameSettings.Singleton.GrabReactionMinimumLengthFactor);
                _recurringDamageTimer = _recurringDamageDelay;
                _grabReactionDurationTimeRemoved = 0;

                _grabReactionAlternateAnimTimer = 9999;
                ForceNetworkSync = true;
            }
        }
        public void SetGrabReactionPosition(Vector3 position)
        {
            if (IsInStateGrabReaction)
            {
                // force the grab reaction state to be resetup when receiving the position next update
                _localTimer = 5;
                // add some really small offset to Y so that the throw left x throw right ranges are done correctly when bumping against walls
                Position = position.WithY(position.Y + 0.001f);
            }
        }
        private GrabReactionRecurringDamageResult UpdateGrabReactionRecurringDamage(float deltaTime, bool doDamage = true)
        {
            if (doDamage)
            {
                _recurringDamageTimer -= deltaTime;
                if (_recurringDamageTimer <= 0)
                {
                    _recurringDamageTimer += _recurringDamageDelay;
                    bool wasAlive = IsDead == false;
                    var damageInfo = _currentHitReceivedResult?.DamageInfo;
                    // remove count only if there are more to be cleared
                    if(_recurringDamageHitsBeforeCleared == null || _recurringDamageHitsBeforeCleared.Value > 0)
                    {
                        // apply damage
                        if (damageInfo != null)
                        {
                            var oldCanBeHurt = CanBeHurt;
                            // force in case of network
                            CanBeHurt = true;
                            // using hurt will ensure stat updates for status effects, stats, etc
                            Hurt(damageInfo);
                            CanBeHurt = oldCanBeHurt;
                            _recurringDamageHitsBeforeCleared -= 1;
                        }
                    }
                    if (IsDead && wasAlive)
                    {
                        return GrabReactionRecurringDamageResult.KO;
                    }
                }
            }

            if (HasAuthority)
            {
                _grabReactionDuration -= deltaTime;
                // end grab reaction when grabber ends or grabber has died/non existant/inactive
                if (_grabReactionDuration <= 0 || GrabInstigator == null || GrabInstigator.IsKO || !GrabInstigator.Active)
                {
                    return GrabReactionRecurringDamageResult.EndedByPlayer;
                }

                if (!float.IsInfinity(_grabReactionDuration))
                {
                    if (IsJustTriggered(Controller.AttackAction) || IsJustTriggered(Controller.JumpAction) || IsJustTriggered(Controller.SpecialAttackAction) || IsJustTriggered(Controller.DodgeBlockParryAction))
                    {
                        _grabReactionAlternateAnimTimer = 0.5f;
                        
                        StartShake(GameSettings.Singleton.GrabReactionShakeDuration, GameSettings.Singleton.GrabReactionShakeFrequency, GameSettings.Singleton.GrabReactionShakeAmplitude);

                        if (_grabReactionDurationTimeRemoved < _grabReactionDurationMaxTimeRemoved)
                        {
                            _grabReactionDurationTimeRemoved += GameSettings.Singleton.GrabReactionLengthReductionPerInput;
                            _grabReactionDuration -= GameSettings.Singleton.GrabReactionLengthReductionPerInput;
                        }
                    }
                }
                // Mash by holding the button instead of spamming it on Special Attack and Attack Button
                if (!float.IsInfinity(_grabReactionDuration) && _grabReactionAlternateAnimTimer < 9999)
                {
                    if (IsTriggered(Controller.AttackAction) || IsTriggered(Controller.JumpAction) || IsTriggered(Controller.SpecialAttackAction) || IsTriggered(Controller.DodgeBlockParryAction))
                    {
                        _grabReactionAlternateAnimTimer += deltaTime;

                        if (_grabReactionDurationTimeRemoved < _grabReactionDurationMaxTimeRemoved)
                        {
                            _grabReactionDurationTimeRemoved += deltaTime;
                            _grabReactionDuration -= deltaTime;
                        }
                    }
                }

                _grabReactionAlternateAnimTimer -= deltaTime;
                if (_grabReactionAlternateAnimTimer <= 0)
                {
                    switch (Animator.CurrentAnimationName)
                    {
                        case "GrabbedMauserMash":
                            GrabInstigator.PlayAnimation("Grab", true);
                            PlayAnimation("GrabbedMauser", true);
                            break;
                        case "GrabbedMothermauserMash":
                            PlayAnimation("GrabbedMothermauserLoop", true);
                            break;
                        case "HeldLassoMash":
                            PlayAnimation("HeldLasso", true);
                            break;
                        default:
                            break;
                    }
                }
            }
            return GrabReactionRecurringDamageResult.None;
        }
        private void EndGrabReactionRecurringDamage()
        {
            if(HasDamageAuthority)
                ForceNetworkSync = HasAuthority;
            _currentHitReceivedResult = null;
            Replication.ReplicateCurrentHitReceivedResult = false;
            _recurringDamageHitsBeforeCleared = null;
        }
        #region Network
        private static int GetEnergyBarCount(int energy)
        {
            return energy / Math.Max(GameSettings.Singleton.EnergyPerBar, 1);
        }
        private void RefreshEnergy()
        {
            if (_playerInfo == null)
                return;

            if (_oldEnergy >= 0 && GetEnergyBarCount(Energy) > GetEnergyBarCount(_oldEnergy))
            {
                StartEnergyGainFX();
            }
            _oldEnergy = Energy;
        }
        private void StartEnergyGainFX()
        {
            PlayerInfo.Controller?.SetRumble(RumbleLevel.Light, 0.2f);
            switch (GetEnergyBarCount(Energy))
            {
                case 1:
                    AudioManager.Singleton.PlaySound(CurrentCharacterInfo.EnergyBarFullSoundL1);
                    break;
                case 2:
                    AudioManager.Singleton.PlaySound(CurrentCharacterInfo.EnergyBarFullSoundL2);
                    break;
                default:
                    AudioManager.Singleton.PlaySound(CurrentCharacterInfo.EnergyBarFullSoundL3);
                    break;
            }
        }
        private void RefreshAmmo()
        {
            if (_playerInfo != null)
                return;

            if (_oldAmmo >= 0)
            {
                StartAmmoGainFX();
            }
            _oldAmmo = Ammo;
        }
        private void StartAmmoGainFX()
        {
        }
        public override bool ReadPacket(BinaryReader packetReader, bool forGameSync)
        {
            byte currentHeroIndex = packetReader.ReadByte();
            _playerInfo?.SetCurrentHeroIndex(currentHeroIndex);

            if (ReplicateController && !forGameSync)
            {
                Controller.ReadPacket(packetReader);
            }

            if (packetReader.ReadBoolean())
            {
                _grabAbortTarget = (Character)packetReader.ReadGORef();
            }
            _deathCompleted = packetReader.ReadBoolean();

            _specialIsHeld = packetReader.ReadBoolean();
            _specialWasHeld = packetReader.ReadBoolean();
            _throwWasPowerThrow = packetReader.ReadBoolean();

            CurrentAttackPhase = (AttackPhase)packetReader.ReadByte();
            IsFlying = packetReader.ReadBoolean();
            Ammo = packetReader.ReadInt32();
            Energy = packetReader.ReadInt32();

            if (forGameSync)
            {
                _roomExitStartTimer = packetReader.ReadSingle();
                _currentRoomExit = packetReader.ReadGORef() as RoomExit;
                _roomExitStep = packetReader.ReadInt32();
                _roomExitTarget = packetReader.ReadVector2();
                SetupRoomExitStep();

                // reset flag, compensate behavior
                BodyComponent.CollideWithBoundaryX = false;
            }

            var result = base.ReadPacket(packetReader, forGameSync);
            BodyComponent.IntermediatePosition = Position;

            return result;
        }
        #endregion
    }
}
