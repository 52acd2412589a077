/*
 * Serializes this enemy's replicated state, checks its attack setup, answers static capability
 * questions about any object, and runs the burn detonation cycle and the FSM handlers for
 * spawning, pending and roaming. The waiting handlers hide or freeze the enemy and prime
 * _spawnSequencePlayer. StateSpawning plays the sequence and, on leaving, either enters combat or
 * interrupts it. Pending and roaming pick targets, combat ring layers and attacks, and then move
 * to other numbered states. State code raises _replication flags, and WritePacketInternal clears
 * each flag when it sends the value, so one change is sent once. ReadPacketInternal must consume
 * fields in exactly the order they are written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.FSM;
using Paris.Engine.Audio;
using Paris.Engine.Context;
using Paris.Engine.Damage;
using Paris.Engine.Effects;
using Paris.Engine.GameObject;
using Paris.Engine.Graphics;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Helper;
using Paris.Engine.Messaging;
using Paris.Engine.Physic;
using Paris.Engine.Utilities;
using Paris.Game.Attacks;
using Paris.Game.Combat;
using Paris.Game.Damage;
using Paris.Game.Data;
using Paris.Game.System;
using Paris.Game.System.Attacks;
using Paris.Game.System.Audio;
using Paris.Game.System.Components;

namespace Paris.Game.Actor
{
	public partial class Enemy : NonPlayerCharacter, Paris.Engine.GameObject.ICameraBlockWaveObject, IGameObject, IReloadableAssetUser, IFlying
	{
		/// <summary>
		/// Each optional block is preceded by a bool, so the reader knows whether data follows.
		/// When forGameSync is true every flag is true, so a full sync carries every value.
		/// Otherwise only values whose _replication flag was raised since the last write are sent.
		/// Any field added, removed or reordered here must change ReadPacketInternal the same way.
		/// </summary>
		protected override void WritePacketInternal(BinaryWriter packetWriter, bool forGameSync)
		{
			// The reader tests the same CanGrab property, so both sides must agree on it or every
			// later field is misread.
			if (CanGrab)
			{
				NetworkHelper.WriteGORef(packetWriter, GrabTarget);
			}
			NetworkHelper.WriteGORef(packetWriter, Target);
			// Outside full syncs, the spawn state is sent only when _fsmSpawnSequence reports a
			// change.
			bool writeSpawnState = forGameSync || _fsmSpawnSequence.HasChanged;
			packetWriter.Write(writeSpawnState);
			if (writeSpawnState)
			{
				packetWriter.Write(_fsmSpawnSequence.CurrentState);
			}
			bool writeSeekDestination = forGameSync || _replication.ReplicateSeekDestination;
			packetWriter.Write(writeSeekDestination);
			if (writeSeekDestination)
			{
				// The movement component writes its own seek data, whose layout must match its
				// ReadPacketSeekDestination.
				_movementComponent.WritePacketSeekDestination(packetWriter);
				_replication.ReplicateSeekDestination = false;
			}
			bool writeRoamSeeking = forGameSync || _replication.ReplicateRoamSeeking;
			packetWriter.Write(writeRoamSeeking);
			if (writeRoamSeeking)
			{
				packetWriter.Write(_isRoamSeeking);
				_replication.ReplicateRoamSeeking = false;
			}
			bool writeStrafeSeeking = forGameSync || _replication.ReplicateStrafeSeeking;
			packetWriter.Write(writeStrafeSeeking);
			if (writeStrafeSeeking)
			{
				packetWriter.Write(_isStrafeSeeking);
				_replication.ReplicateStrafeSeeking = false;
			}
			bool writeSpawnValues = forGameSync || _replication.ReplicateSpawnValues;
			packetWriter.Write(writeSpawnValues);
			if (writeSpawnValues)
			{
				packetWriter.Write(SpawnActionFallTargetPosition);
				_replication.ReplicateSpawnValues = false;
			}
			bool writeSpawnSetPosition = forGameSync || _replication.ReplicateSpawnSetPosition;
			packetWriter.Write(writeSpawnSetPosition);
			if (writeSpawnSetPosition)
			{
				NetworkHelper.Write(packetWriter, SpawnActionSetPosition);
				_replication.ReplicateSpawnSetPosition = false;
			}
			// These three values are written on every packet with no flag, and the reader consumes
			// them unconditionally.
			packetWriter.Write(_hasBounced);
			packetWriter.Write(_deathExplosionAttackArmed);
			packetWriter.Write(IsFlying);
			// Combat entry and spawn sequence player state go only in full syncs; the player's
			// presence is written as a bool, so nothing follows when it is absent.
			if (forGameSync)
			{
				packetWriter.Write(HasEnteredCombat);
				bool hasSpawnSequencePlayer = _spawnSequencePlayer != null;
				packetWriter.Write(hasSpawnSequencePlayer);
				if (hasSpawnSequencePlayer)
				{
					_spawnSequencePlayer.WritePacket(packetWriter);
				}
			}
		}

		/// <summary>
		/// Mirrors WritePacketInternal step for step; each ReadBoolean consumes the presence flag
		/// the writer put before a block.
		/// </summary>
		protected override void ReadPacketInternal(BinaryReader packetReader, bool forGameSync)
		{
			if (CanGrab)
			{
				SetGrabTarget((Character)NetworkHelper.ReadGORef(packetReader));
			}
			Target = (Player)NetworkHelper.ReadGORef(packetReader);
			if (packetReader.ReadBoolean())
			{
				// The byte is read even when the change is refused, which keeps the stream aligned
				// for the fields after it.
				byte spawnState = packetReader.ReadByte();
				// No ChangeState call is made when the received state equals the current one.
				if (CanNetworkChangeToSpawnState(spawnState))
				{
					_fsmSpawnSequence.ChangeState(spawnState);
				}
			}
			if (packetReader.ReadBoolean())
			{
				_movementComponent.ReadPacketSeekDestination(packetReader);
			}
			if (packetReader.ReadBoolean())
			{
				_isRoamSeeking = packetReader.ReadBoolean();
			}
			if (packetReader.ReadBoolean())
			{
				_isStrafeSeeking = packetReader.ReadBoolean();
			}
			if (packetReader.ReadBoolean())
			{
				SpawnActionFallTargetPosition = packetReader.ReadSingle();
			}
			if (packetReader.ReadBoolean())
			{
				SpawnActionSetPosition = NetworkHelper.ReadVector3(packetReader);
			}
			_hasBounced = packetReader.ReadBoolean();
			_deathExplosionAttackArmed = packetReader.ReadBoolean();
			IsFlying = packetReader.ReadBoolean();
			if (forGameSync)
			{
				HasEnteredCombat = packetReader.ReadBoolean();
				// When the sender had a spawn sequence player, the local _spawnSequencePlayer
				// reads its data; a false flag means nothing more follows.
				if (packetReader.ReadBoolean())
				{
					_spawnSequencePlayer.ReadPacket(packetReader);
				}
			}
		}

		/// <summary>
		/// True only when the received byte differs from the current spawn-sequence state.
		/// </summary>
		public bool CanNetworkChangeToSpawnState(byte newSpawnState)
		{
			return newSpawnState != _fsmSpawnSequence.CurrentState;
		}

		/// <summary>
		/// Every attack in MeleeAttacks and RangedAttacks is looked up in AttackList and must be an
		/// EnemyAttackStats. Each mismatch is reported as critical with its attack ID. Empty lists
		/// check nothing.
		/// </summary>
		public override void ValidateSetup(ContextValidator validator)
		{
			base.ValidateSetup(validator);
			if (MeleeAttacks.Count > 0)
			{
				foreach (EnemyAttackSettings meleeAttack in MeleeAttacks)
				{
					foreach (CharacterAttackInfo attack in meleeAttack.AttackList)
					{
						validator.CheckCondition(AttackList.Singleton.GetAttack(attack.AttackID) is EnemyAttackStats, ContextValidateLogSeverity.Critical, "Bad attack type for MeleeAttack, should be EnemyAttackStats " + attack.AttackID.ID, this);
					}
				}
			}
			// Nothing follows the ranged loop, so this early return only skips an empty ranged
			// list.
			if (RangedAttacks.Count <= 0)
			{
				return;
			}
			foreach (EnemyAttackSettings rangedAttack in RangedAttacks)
			{
				foreach (CharacterAttackInfo attack2 in rangedAttack.AttackList)
				{
					validator.CheckCondition(AttackList.Singleton.GetAttack(attack2.AttackID) is EnemyAttackStats, ContextValidateLogSeverity.Critical, "Bad attack type for RangedAttack, should be ProjectileAttackStats " + attack2.AttackID.ID, this);
				}
			}
		}

		/// <summary>
		/// Looks for an AttackSpawnAction in any of the enemy's spawn sequences and stops at the
		/// first one. Sequence IDs that don't resolve are skipped. Any argument that isn't an Enemy
		/// yields true.
		/// </summary>
		public static bool StaticHasAttackInSpawnSequence(object c)
		{
			if (c is Enemy enemy)
			{
				foreach (SpawnSequenceIDForList sequenceEntry in enemy.SpawnSequences)
				{
					SpawnSequence spawnSequence = SpawnSequenceList.Singleton.GetSpawnSequence(sequenceEntry.Sequence);
					if (spawnSequence == null)
					{
						continue;
					}
					foreach (SpawnAction action in spawnSequence.Actions)
					{
						if (action is AttackSpawnAction)
						{
							return true;
						}
					}
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// True for an Enemy that is a flying type or can switch to flying toward a target; any
		/// other object yields false.
		/// </summary>
		public static bool StaticIsFlyingType(object o)
		{
			if (!(o is Enemy enemy))
			{
				return false;
			}
			if (!enemy.IsFlyingType)
			{
				return enemy.CanSwitchFlyingToTarget;
			}
			return true;
		}

		/// <summary>
		/// True if any ranged attack's EnemyAttackState has index 2. An Enemy with no ranged
		/// attacks yields false, and a non-Enemy yields true.
		/// </summary>
		public static bool StaticCanCharge(object c)
		{
			if (c is Enemy enemy)
			{
				foreach (EnemyAttackSettings rangedAttack in enemy.RangedAttacks)
				{
					if (rangedAttack.EnemyAttackState.Index == 2)
					{
						return true;
					}
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// A non-empty BlockAnim means the enemy can block; non-Enemy objects yield true.
		/// </summary>
		public static bool StaticCanBlock(object o)
		{
			if (!(o is Enemy enemy))
			{
				return true;
			}
			return !enemy.BlockAnim.IsEmpty;
		}

		/// <summary>
		/// Same pattern as StaticCanBlock, using StaggerAnim.
		/// </summary>
		public static bool StaticCanBeStaggered(object o)
		{
			if (!(o is Enemy enemy))
			{
				return true;
			}
			return !enemy.StaggerAnim.IsEmpty;
		}

		public static bool StaticCanExplodeOnDeath(object o)
		{
			if (!(o is Enemy enemy))
			{
				return true;
			}
			return enemy.CanExplodeOnDeath;
		}

		/// <summary>
		/// Proximity self-destruct needs both CanExplodeOnDeath and ProximitySelfDestructEnabled; a
		/// non-Enemy yields true.
		/// </summary>
		public static bool StaticCanProximitySelfDestruct(object o)
		{
			if (!(o is Enemy enemy))
			{
				return true;
			}
			if (enemy.CanExplodeOnDeath)
			{
				return enemy.ProximitySelfDestructEnabled;
			}
			return false;
		}

		/// <summary>
		/// Unlike most predicates here, a non-Enemy yields false.
		/// </summary>
		public static bool StaticCanBounceBackOnCollisionWithCamera(object o)
		{
			if (!(o is Enemy enemy))
			{
				return false;
			}
			return enemy.BounceBackOnSprintCollisionWithCamera;
		}

		/// <summary>
		/// Appends one line of AI state to the base dump; a null target, seek destination or ring
		/// slot prints as "NULL".
		/// </summary>
		public override void LogDump()
		{
			base.LogDump();
			object targetName = Target?.Name ?? "NULL";
			object seekDestination = _movementComponent.SeekDestination?.ToString() ?? "NULL";
			object isActiveInWave = IsActiveInWave;
			object isReadyToAttack = IsReadyToAttack;
			object attackCooldownTimer = _attackCooldownTimer;
			object combatRingSlot = CombatRingSlot?.ToString() ?? "NULL";
			bool isKnockdownHitPaused = base._isKnockdownHitPaused;
			_log.Info(string.Format("Target={0} SeekDestination={1} IsActiveInWave={2} IsReadyToAttack={3} AttackCooldownTimer={4} CombatRingSlot={5} IsKnockdownHitPaused={6}", targetName, seekDestination, isActiveInWave, isReadyToAttack, attackCooldownTimer, combatRingSlot, isKnockdownHitPaused));
		}

		/// <summary>
		/// After the base spawn setup, the spawn sequence player is rewound and the main FSM goes
		/// to state 3. StateSpawnWaitingVisibility moves to the same state when it starts spawning.
		/// </summary>
		public override void JustSpawned()
		{
			base.JustSpawned();
			_spawnSequencePlayer?.Reset();
			_fsm.ChangeState(3);
		}

		/// <summary>
		/// Elemental flags are tested in the fixed order Electric, Fire, Sonic, Cosmic, and the
		/// first set flag wins. Damage flagged both Electric and Fire gets the shock colour. Damage
		/// with none of these flags uses the base colour.
		/// </summary>
		protected override Color GetPlayerDealingDamageColor(DamageInfoEx damageInfo, bool isCritical)
		{
			if ((damageInfo.DamageType.Elemental & DamageType.ElementalFlag.Electric) != 0)
			{
				return GameSettings.Singleton.DamageDisplayPlayerAttackerShockColor;
			}
			if ((damageInfo.DamageType.Elemental & DamageType.ElementalFlag.Fire) != 0)
			{
				return GameSettings.Singleton.DamageDisplayPlayerAttackerBurnColor;
			}
			if ((damageInfo.DamageType.Elemental & DamageType.ElementalFlag.Sonic) != 0)
			{
				return GameSettings.Singleton.DamageDisplayPlayerAttackerSonicColor;
			}
			if ((damageInfo.DamageType.Elemental & DamageType.ElementalFlag.Cosmic) != 0)
			{
				return GameSettings.Singleton.DamageDisplayPlayerAttackerCosmicColor;
			}
			return base.GetPlayerDealingDamageColor(damageInfo, isCritical);
		}

		/// <summary>
		/// Uses the same flag order as GetPlayerDealingDamageColor, so the outline always matches
		/// the fill's element.
		/// </summary>
		protected override Color GetPlayerDealingDamageOutlineColor(DamageInfoEx damageInfo, bool isCritical)
		{
			if ((damageInfo.DamageType.Elemental & DamageType.ElementalFlag.Electric) != 0)
			{
				return GameSettings.Singleton.DamageDisplayPlayerAttackerShockOutlineColor;
			}
			if ((damageInfo.DamageType.Elemental & DamageType.ElementalFlag.Fire) != 0)
			{
				return GameSettings.Singleton.DamageDisplayPlayerAttackerBurnOutlineColor;
			}
			if ((damageInfo.DamageType.Elemental & DamageType.ElementalFlag.Sonic) != 0)
			{
				return GameSettings.Singleton.DamageDisplayPlayerAttackerSonicOutlineColor;
			}
			if ((damageInfo.DamageType.Elemental & DamageType.ElementalFlag.Cosmic) != 0)
			{
				return GameSettings.Singleton.DamageDisplayPlayerAttackerCosmicOutlineColor;
			}
			return base.GetPlayerDealingDamageOutlineColor(damageInfo, isCritical);
		}

		public override void OnStartedStatusEffect(StatusEffect statusEffect)
		{
			if (statusEffect.Type == StatusEffectType.Burning)
			{
				// The burning flash loops until OnEndedStatusEffect or DoBurnDetonation stops it.
				StartTintedFlashEffect(_burningFlash, TintedFlashLoopType.Infinite);
			}
			base.OnStartedStatusEffect(statusEffect);
		}

		public override void OnEndedStatusEffect(StatusEffect statusEffect)
		{
			// The flash stops only if it is still the burning one, so a different tinted flash
			// started later keeps running.
			if (statusEffect.Type == StatusEffectType.Burning && _tintedFlashFX.Animation == _burningFlash)
			{
				StopTintedFlashEffect();
			}
			base.OnEndedStatusEffect(statusEffect);
		}

		/// <summary>
		/// Marks the burn as detonated and starts the recovery timer, which OnUpdateStatusEffect
		/// counts down before removing Burning. Damage is dealt only when the burn instigator has
		/// damage authority; with no instigator, only visuals change.
		/// </summary>
		private void DoBurnDetonation()
		{
			_hasBurnDetonated = true;
			_burnRecoveryTimer = BurnRecoveryTime;
			if (_burningFX != null)
			{
				_burningFX.PlayAnimation("Detonate");
				// The burning effect is unlinked and left at the enemy's position, so its Detonate
				// animation plays in place instead of following the enemy.
				_burningFX.Link = null;
				_burningFX.Position = base.Position + Vector3.UnitY * STATUS_EFFECT_DEPTH_OFFSET;
			}
			if (_tintedFlashFX?.Animation == _burningFlash)
			{
				StopTintedFlashEffect();
			}
			if (_burnInstigator?.HasDamageAuthority ?? false)
			{
				if (_residualBurnDamage != null)
				{
					_residualBurnDamage.RefreshAttack();
					AttackResult attackResult = ApplyAttackDirect(base.Position, _residualBurnDamage);
					// A non-null result whose Result isn't 1 is kept as the current hit received
					// result.
					if (attackResult != null && attackResult.Result != 1)
					{
						_currentHitReceivedResult = (AttackResultEx)attackResult;
					}
				}
				Assert.Throw(!BurnDetonationAttackID.IsEmpty, "Burn detonation attack is not defined on " + base.Name + ".");
				// The explosion hits enemy-type targets within BurnDetonationDamageRadius of this
				// position; the list passed in keeps this enemy out of its own blast.
				Character.ExplodeOnCharacters(_burnInstigator, _burnDetonationAttack, base.Position, BurnDetonationDamageRadius, AttackTargetType.Enemies, new List<Character> { this });
			}
		}

		/// <summary>
		/// Only Burning drives these timers, and they run in sequence: the auto-detonation
		/// countdown first, then recovery. Example with BurnDetonationTime 2, BurnRecoveryTime 1
		/// and 0.5 s ticks: the fourth tick brings the timer to 0 and detonates. Recovery drops to
		/// 0.5 on the next tick, and Burning is removed on the one after.
		/// </summary>
		public override void OnUpdateStatusEffect(StatusEffect statusEffect, float deltaTime)
		{
			base.OnUpdateStatusEffect(statusEffect, deltaTime);
			if (statusEffect.Type != StatusEffectType.Burning)
			{
				return;
			}
			if (_burnAutoDetonationTimer > 0f)
			{
				_burnAutoDetonationTimer -= deltaTime;
				if (_burnAutoDetonationTimer <= 0f)
				{
					DoBurnDetonation();
				}
			}
			else if (_burnRecoveryTimer > 0f)
			{
				_burnRecoveryTimer -= deltaTime;
				if (_burnRecoveryTimer <= 0f)
				{
					_hasBurnDetonated = false;
					StatusEffectList.RemoveStatusEffect(StatusEffectType.Burning);
				}
			}
		}

		protected override void OnBurningStarted(bool withKnockDown)
		{
			// With knockdown the timer starts at zero, so this burn never detonates on its own
			// through OnUpdateStatusEffect.
			_burnAutoDetonationTimer = (withKnockDown ? 0f : BurnDetonationTime);
		}

		public void StartKnockdownFall(AttackResultEx pendingHitReceivedResult)
		{
			// The result is stored before the switch, so it is already set when state 13 is
			// entered.
			_pendingHitReceivedResult = pendingHitReceivedResult;
			_fsm.ChangeState(13);
		}

		/// <summary>
		/// The enemy is fully hidden while waiting: animation stopped, shadow off, body disabled
		/// and not hurtable. The spawn sequence player is put back into pre-spawn, and the spawner
		/// is initialized. On leave, the body and hurtability return only when
		/// ShouldIgnorePhysicsOnSpawn is false; otherwise they stay off.
		/// </summary>
		protected virtual void StateSpawnWaitingHidden(FSM.StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
			case FSM.StateStep.Enter:
				StopAnimation();
				ToggleShadow(value: false);
				base.BodyComponent.Enabled = false;
				CanBeHurt = false;
				_spawnSequencePlayer?.Reset();
				_spawnSequencePlayer?.StartPreSpawn();
				_spawner?.InitializeSpawning();
				break;
			case FSM.StateStep.PostTick:
				_spawnSequencePlayer?.PostTick();
				break;
			case FSM.StateStep.Leave:
				ResumeAnimation();
				ToggleShadow(HasShadow);
				if (!ShouldIgnorePhysicsOnSpawn)
				{
					base.BodyComponent.Enabled = true;
					CanBeHurt = true;
				}
				break;
			}
		}

		/// <summary>
		/// Only the body is disabled here; animation, shadow and CanBeHurt stay as they were. There
		/// is no Tick case, so something outside this handler must change the state.
		/// </summary>
		protected virtual void StateSpawnWaitingCamBlock(FSM.StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
			case FSM.StateStep.Enter:
				base.BodyComponent.Enabled = false;
				_spawnSequencePlayer?.Reset();
				_spawnSequencePlayer?.StartPreSpawn();
				break;
			case FSM.StateStep.PostTick:
				_spawnSequencePlayer?.PostTick();
				break;
			case FSM.StateStep.Leave:
				if (!ShouldIgnorePhysicsOnSpawn)
				{
					base.BodyComponent.Enabled = true;
				}
				break;
			}
		}

		protected void TryActivateCameraCollisions()
		{
			if (!IsDead && (base.BodyComponent.CollisionMask & CollisionFlag.Camera) == 0 && KeepOnScreenDuringCombatStates && base.IsFullyOnScreen && CanCollideWithCamera)
			{
				base.BodyComponent.CollisionMask |= CollisionFlag.Camera;
			}
		}

		protected override string GetThrowReactionAnimationName(ThrowReactionAnimationMessageData.Animation animToPlay)
		{
			if (animToPlay == ThrowReactionAnimationMessageData.Animation.Idle)
			{
				return HeldAnim.ID;
			}
			return base.GetThrowReactionAnimationName(animToPlay);
		}

		/// <summary>
		/// Waits frozen and hidden until IsVisibleOnScreen, then moves to state 3 and tells the
		/// spawner to start. Leave re-enables the body and hurtability whatever
		/// ShouldIgnorePhysicsOnSpawn says, unlike the other waiting states.
		/// </summary>
		protected virtual void StateSpawnWaitingVisibility(FSM.StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
			case FSM.StateStep.Enter:
				StopAnimation();
				ToggleShadow(value: false);
				base.BodyComponent.Enabled = false;
				CanBeHurt = false;
				_spawnSequencePlayer?.Reset();
				_spawnSequencePlayer?.StartPreSpawn();
				break;
			case FSM.StateStep.Tick:
				if (IsVisibleOnScreen)
				{
					_fsm.ChangeState(3);
					_spawner?.StartSpawning();
				}
				break;
			case FSM.StateStep.PostTick:
				_spawnSequencePlayer?.PostTick();
				break;
			case FSM.StateStep.Leave:
				ToggleShadow(HasShadow);
				base.BodyComponent.Enabled = true;
				CanBeHurt = true;
				break;
			}
		}

		protected virtual void StateSpawning(FSM.StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
			case FSM.StateStep.Enter:
				// Entering without passing through a waiting state still runs pre-spawn before
				// post-spawn.
				if (_spawnSequencePlayer != null && !_spawnSequencePlayer.IsInPreSpawn)
				{
					_spawnSequencePlayer.StartPreSpawn();
				}
				_spawnSequencePlayer?.StartPostSpawn();
				break;
			case FSM.StateStep.Tick:
				if (_spawnSequencePlayer != null)
				{
					_spawnSequencePlayer.Tick(deltaTime);
					// Only the authority ends the sequence, and only if nothing else changed the
					// FSM earlier this tick. Without a player, the switch to state 7 happens at
					// once on any side.
					if (base.HasAuthority && _spawnSequencePlayer.IsDone && !_fsm.HasChanged)
					{
						_fsm.ChangeState(7);
					}
				}
				else
				{
					_fsm.ChangeState(7);
				}
				break;
			case FSM.StateStep.PostTick:
				_spawnSequencePlayer?.PostTick();
				break;
			case FSM.StateStep.Leave:
				// Leaving before the sequence finishes counts as an interruption, and finishing
				// enters combat. Either way the player stops and the spawn-sequence FSM returns to
				// state 0, the value WritePacketInternal sends when that FSM reports a change.
				if (_spawnSequencePlayer != null && !_spawnSequencePlayer.IsDone)
				{
					InterruptSpawnSequence();
				}
				else
				{
					EnterCombat();
				}
				_spawnSequencePlayer?.Stop();
				_fsmSpawnSequence.ChangeState(0);
				break;
			}
		}

		/// <summary>
		/// The target is cleared on entry. Each tick in which UpdateIdle returns false, idle
		/// movement runs, and only the authority searches for a target. A found target leads to
		/// state 5 if a combat ring slot can be acquired, otherwise to state 7.
		/// </summary>
		protected virtual void StatePending(FSM.StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
			case FSM.StateStep.Enter:
				StartIdle();
				StartIdleMovement();
				SetTarget(null);
				break;
			case FSM.StateStep.Tick:
				if (!UpdateIdle())
				{
					TickIdleMovement(deltaTime);
					if (base.HasAuthority)
					{
						UpdateTarget();
						if (Target != null)
						{
							if (CanAcquireCombatRingSlot)
							{
								_fsm.ChangeState(5);
								break;
							}
							_fsm.ChangeState(7);
						}
					}
					break;
				}
				break;
			case FSM.StateStep.Leave:
				StopIdleMovement();
				EndIdle();
				break;
			}
		}

		protected virtual void StateRoaming(FSM.StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
			case FSM.StateStep.Enter:
			{
				if (base.HasAuthority)
				{
					// Only the authority decides flying; other sides receive IsFlying through
					// packets.
					IsFlying = ShouldBeFlying();
				}
				TurnToFace(Target);
				StartIdleMovement();
				if (base.Animator.CurrentAnimationName != IdleAnimName)
				{
					PlayAnimation(IdleAnimName);
				}
				// This random minimum walk time must run out before the roaming tick can leave for
				// state 7 through the idle check further down.
				_roamBusyWalkingTimer = RoamingMinimumWalkTime.GetRandomFloat();
				_isRoamSeeking = false;
				break;
			}
			case FSM.StateStep.Tick:
			{
				TryActivateCameraCollisions();
				_roamBusyWalkingTimer -= deltaTime;
				if (base.HasAuthority)
				{
					bool isFlying = IsFlying;
					IsFlying = ShouldBeFlying();
					// When flying switches off, speed is zeroed and gravity is set on the Z axis,
					// so the enemy falls from where it was.
					if (isFlying && !IsFlying)
					{
						base.BodyComponent.Displacement.Speed = Vector3.Zero;
						base.BodyComponent.Displacement.Acceleration = new Vector3(0f, 0f, GravityAcceleration);
						base.BodyComponent.Displacement.MaxSpeed = new Vector3(0f, 0f, GravityMaxSpeed);
					}
				}
				// A non-flying enemy that is airborne or playing jump-down or land lets UpdateIdle
				// run; if that returns true, the rest of the tick waits.
				if (!IsFlying && (!IsOnGround || base.Animator.CurrentAnimationID == JumpDownAnim.GetAnimID() || base.Animator.CurrentAnimationID == LandAnim.GetAnimID()) && UpdateIdle())
				{
					break;
				}
				if (!_movementComponent.HasSeekDestination)
				{
					TickIdleMovement(deltaTime);
				}
				if (!base.HasAuthority && _isRoamSeeking && !IsFlying)
				{
					// Non-authority sides walk toward the seek destination only while the
					// replicated _isRoamSeeking is true.
					DoSeekWalk();
				}
				if (base.HasAuthority)
				{
					if (Target == null)
					{
						_fsm.ChangeState(4);
						break;
					}
					if (_combatRingLayer == CombatRingLayer.None)
					{
						// With no ring layer chosen, picking the next attack comes first, since
						// layer changes below depend on _selectedNextAttack.
						TrySelectNextAttack();
					}
					if (!CheckCombatRingSlot(deltaTime, _combatRingLayer))
					{
						// When no slot check succeeds, an enemy that is off screen and not in a
						// pit is teleported onto its target.
						if (!IsVisibleOnScreen && (base.BodyComponent == null || !base.BodyComponent.IsInsidePit))
						{
							_log.Warn("Enemy stuck; snapping in.");
							TeleportTo(Target.Position);
						}
						if (_selectedNextAttack != null)
						{
							// The layer moves inward for the chosen attack: Far becomes Medium
							// when Medium is allowed. Otherwise it becomes Close when Close is
							// allowed and the attack isn't ranged. Failing both, the layer is
							// cleared and the attack-check timer zeroed so selection runs again.
							if ((_selectedNextAttack.AvailableLayers & CombatRingLayer.Medium) != 0 && _combatRingLayer == CombatRingLayer.Far)
							{
								_combatRingLayer = CombatRingLayer.Medium;
							}
							else if ((_selectedNextAttack.AvailableLayers & CombatRingLayer.Close) != 0 && _combatRingLayer != CombatRingLayer.Close && _selectedNextAttack.RangeCategory != EnemyAttackSettings.AttackRangeCategory.Ranged)
							{
								_combatRingLayer = CombatRingLayer.Close;
							}
							else
							{
								_combatRingLayer = CombatRingLayer.None;
								_selectNextAttackCheckTimer = 0f;
							}
						}
					}
					// Leaving for state 7 needs the walk timer and the attack-check timer both
					// expired and no slot held.
					if (_roamBusyWalkingTimer <= 0f && _selectNextAttackCheckTimer <= 0f && CombatRingSlot == null)
					{
						_fsm.ChangeState(7);
						break;
					}
					if (CombatRingSlot != null && ReadyToFindTarget)
					{
						CombatRingSlot.OccupantAction = CombatRingSlotAction.Waiting;
						EnemyMovementComponent.SeekingResult seekingResult = _movementComponent.DoRoaming(deltaTime);
						if (!_isRoamSeeking)
						{
							// Each change of _isRoamSeeking raises its replication flag only when
							// CanReplicate is true, and WritePacketInternal clears it after one
							// send.
							_isRoamSeeking = true;
							_replication.ReplicateRoamSeeking = base.CanReplicate;
						}
						// An interrupted walk with an attack chosen gets a random roam timer and
						// goes to state 8. An interruption with no attack, or reaching the
						// destination, goes to state 7.
						if (seekingResult == EnemyMovementComponent.SeekingResult.WasInterrupted && _selectedNextAttack != null)
						{
							ApplyRandomRoamTimerDuringAttack();
							_fsm.ChangeState(8);
							break;
						}
						if (seekingResult == EnemyMovementComponent.SeekingResult.WasInterrupted || seekingResult == EnemyMovementComponent.SeekingResult.ReachedDestination)
						{
							_fsm.ChangeState(7);
							break;
						}
						// When the facing differs from the sign of horizontal speed, the animation
						// plays reversed to walk backward. The frame is restored after each switch
						// so it doesn't jump. Example: HorizontalValue 1 with speed X of -2 gives
						// a sign of -1, so the walk plays reversed.
						if (base.HorizontalValue != Math.Sign(base.BodyComponent.Displacement.Speed.X))
						{
							if (!base.Animator.IsPlayingReversed)
							{
								int currentFrameID = base.Animator.CurrentFrameID;
								base.Animator.PlayReversed();
								base.Animator.CurrentFrameID = currentFrameID;
							}
						}
						else if (base.Animator.IsPlayingReversed)
						{
							int currentFrameID2 = base.Animator.CurrentFrameID;
							base.Animator.PlayForward();
							base.Animator.CurrentFrameID = currentFrameID2;
						}
					}
					else if (_isRoamSeeking)
					{
						_isRoamSeeking = false;
						_replication.ReplicateRoamSeeking = base.CanReplicate;
					}
					// A grudge reaction takes precedence; a block counter starts only when no
					// grudge reaction is available.
					if (IsGrudgeReactionAvailable)
					{
						StartGrudgeReaction();
					}
					else if (IsBlockCounterReactionAvailable)
					{
						StartBlockCounterReaction();
					}
				}
				break;
			}
			case FSM.StateStep.Leave:
				StopIdleMovement();
				// Clears the flag locally without raising its replication flag.
				_isRoamSeeking = false;
				break;
			}
		}
	}
}
