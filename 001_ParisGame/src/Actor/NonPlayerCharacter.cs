/*
 * Base for characters the game drives on its own. It adds editor-exposed settings
 * (GameObjectAttributes with a category) and the state behind targeting, combat ring slots, attack
 * timing, reactions, seeking, web pulls and rewards. Tick runs the base tick first and then
 * TickTimers, which lowers the cooldown and memory timers that IsReadyToAttack,
 * IsGrudgeReactionAvailable and similar gates read. CheckCombatRingSlot keeps this character in a
 * slot of its Target's combat ring, and ReleaseCurrentSlot gives that slot back. Seek requests go
 * to the EnemyMovementComponent that the constructor creates. State changes go through the
 * inherited _fsm using the byte state ids declared here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Audio;
using Paris.Engine.Effects;
using Paris.Engine.Graphics;
using Paris.Engine.GameObject;
using Paris.Engine.Types;
using Paris.Engine.Helper;
using Paris.Game.Attacks;
using Paris.Game.Combat;
using Paris.Game.Data;
using Paris.Game.System.Attacks;
using Paris.Game.System.Components;

namespace Paris.Game.Actor
{
	/// <summary>
	/// A character the game drives by itself (enemies, bosses, breakables): target, combat ring
	/// slot, seeking, attack selection timers, reward and trigger settings.
	/// </summary>
	public abstract partial class NonPlayerCharacter : Character
	{
		/// <summary>
		/// Values for ScoreRewardType, which starts at Normal.
		/// </summary>
		public enum RewardType
		{
			Normal,
			None,
			Boss
		}

		/// <summary>
		/// Values for TriggerEventSupport, which starts at None.
		/// </summary>
		public enum TriggerEvent
		{
			None,
			Death,
			Spawn
		}

		// FSM state ids shared by the non-player characters; they are the values of Enemy.EnemyState.
		protected const byte FSM_MOVE_TO_ATTACK_STARTING_LOCATION = 6;
		/// <summary>
		/// The ids are not declared in numeric order (FSM_ATTACK_GRAB is 27, after GRAB_DIVE at
		/// 28), so compare them by name.
		/// </summary>
		protected const byte FSM_ATTACK_MELEE = 9;
		protected const byte FSM_ATTACK_RANGED = 10;
		protected const byte FSM_ATTACK_DIVE = 19;
		protected const byte FSM_ATTACK_STRAFE = 20;
		protected const byte FSM_ATTACK_CHARGE = 21;
		protected const byte FSM_TURNING_AROUND = 23;
		protected const byte FSM_ATTACK_JUMP = 24;
		protected const byte FSM_ATTACK_GRAB_DIVE = 28;
		protected const byte FSM_ATTACK_GRAB = 27;
		protected const byte ENEMY_STATE_MOVE = 8;
		protected const byte ENEMY_STATE_STAGGER = 12;
		protected const byte ENEMY_STATE_GRAB = 29;
		protected const byte ENEMY_STATE_GRAB_ABORT = 30;
		protected const byte ENEMY_STATE_THROW = 31;

		/// <summary>
		/// Message ids are the enum values cast to int so they can be compared with plain int
		/// message types.
		/// </summary>
		protected const int CHARACTER_MESSAGE_DEATH = (int)GameMessageType.CharacterDead;
		protected const int CHARACTER_MESSAGE_GRABBING = (int)CharacterMessageType.Grabbing;
		protected const int CHARACTER_MESSAGE_THROWN = (int)CharacterMessageType.GrabThrowTarget;

		/// <summary>Squared distance under which a seek destination counts as reached.</summary>
		protected const float MOVE_DESTINATION_REACHED_SQR = 16.0f;
		/// <summary>Depth (Y) distance under which a target counts as in the attack lane.</summary>
		protected const float TARGET_IN_ATTACK_RANGE_DEPTH_Y = 8.0f;

		#region Attributes

		/// <summary>
		/// Created at construction, so an unset sound is an empty SoundID and not null.
		/// </summary>
		[GameObjectAttributes]
		[Category("Audio")]
		[Description("Sound played when falling in a hole.")]
		public SoundID FallInHoleSound { get; set; } = new SoundID();

		/// <summary>
		/// Whether a fall into a pit kills the character (a boss may survive one until it is KO).
		/// </summary>
		public virtual bool CanDieInPits => true;

		[GameObjectAttributes]
		[Category("Wave")]
		[Description("Added to the camera block wave when triggered.")]
		public bool IsTriggeredObjectAddedToWave { get; set; }

		[GameObjectAttributes]
		[Category("Reward")]
		[Description("Pickup dropped on death.")]
		public GameObjectHandle PickupToDropHandle { get; set; } = new GameObjectHandle();

		[GameObjectAttributes]
		[Category("Reward")]
		[Description("Offset of the dropped reward when snapped.")]
		public Vector3 SnapRewardOffset { get; set; }

		[GameObjectAttributes]
		[Category("Reward")]
		[Description("Drop the reward at a fixed location.")]
		public bool SnapRewardToLocation { get; set; }

		[GameObjectAttributes]
		[Category("Trigger")]
		[Description("Event on which TriggerHandle is triggered.")]
		public TriggerEvent TriggerEventSupport { get; set; } = TriggerEvent.None;

		[GameObjectAttributes]
		[Category("Trigger")]
		[Description("Object triggered on TriggerEventSupport.")]
		public GameObjectHandle TriggerHandle { get; set; } = new GameObjectHandle();

		/// <summary>
		/// Added on top of the attack's own reach in CurrentAttackReachX.
		/// </summary>
		[GameObjectAttributes]
		[Category(CATEGORY_ATTACKS)]
		public float AttackReachExtensionX { get; set; }

		/// <summary>
		/// Starts at one second when the data gives no value.
		/// </summary>
		[GameObjectAttributes]
		[Category("Block")]
		public float BlockDuration { get; set; } = 1.0f;

		/// <summary>
		/// This value and BlockPreventive are what CanBlock checks: either one above zero makes the
		/// character able to block.
		/// </summary>
		[GameObjectAttributes]
		[Category("Block")]
		public float BlockIncoming { get; set; }

		[GameObjectAttributes]
		[Category("Block")]
		public bool BlockIncomingEvenIfUnblockable { get; set; }

		[GameObjectAttributes]
		[Category("Block")]
		public float BlockNextProjectile { get; set; }

		[GameObjectAttributes]
		[Category("Block")]
		public float BlockPreventive { get; set; }

		/// <summary>
		/// The block animation name defaults to "Block" unless the data renames it.
		/// </summary>
		[GameObjectAttributes]
		[Category("Block")]
		public string BlockAnimName { get; set; } = "Block";

		[GameObjectAttributes]
		[Category("Block")]
		public ShieldType ShieldBlock { get; set; }

		[GameObjectAttributes]
		[Category(CATEGORY_MOVEMENT)]
		public bool BounceBackOnSprintCollisionWithCamera { get; set; }

		[GameObjectAttributes]
		[Category(CATEGORY_MOVEMENT)]
		public bool CanSwitchFlyingToTarget { get; set; }

		[GameObjectAttributes]
		[Category(CATEGORY_MOVEMENT)]
		public bool IsFlyingType { get; set; }

		[GameObjectAttributes]
		[Category(CATEGORY_MOVEMENT)]
		public bool FlyLimitedByCamBlockSettings { get; set; }

		[GameObjectAttributes]
		[Category(CATEGORY_HEALTH)]
		public DamageType.ElementalFlag DamageElementalResistance { get; set; }

		[GameObjectAttributes]
		[Category(CATEGORY_HEALTH)]
		public DamageType.ElementalFlag DamageElementalWeakness { get; set; }

		[GameObjectAttributes]
		[Category(CATEGORY_ATTACKS)]
		public bool DeathExplosionAttackUseInstantRadiusCheck { get; set; }

		/// <summary>
		/// The default CanExplodeOnDeath returns this flag unchanged.
		/// </summary>
		[GameObjectAttributes]
		[Category(CATEGORY_ATTACKS)]
		public bool ProximitySelfDestructEnabled { get; set; }

		[GameObjectAttributes]
		[Category(CATEGORY_HEALTH)]
		public bool ReinforcedArmorStartActive { get; set; }

		[GameObjectAttributes]
		[Category(CATEGORY_HEALTH)]
		public int ReinforcedArmorStartRepairDamageThreshold { get; set; }

		[GameObjectAttributes]
		[Category(CATEGORY_HEALTH)]
		public float ReinforcedArmorStartRepairTimeLimit { get; set; }

		/// <summary>
		/// Starts at Normal, so an NPC gives the normal reward unless its data picks None or Boss.
		/// </summary>
		[GameObjectAttributes]
		[Category("Reward")]
		public RewardType ScoreRewardType { get; set; } = RewardType.Normal;

		[GameObjectAttributes]
		[Category(CATEGORY_ATTACKS)]
		public bool SpawnSequenceAttackIgnoreMoveToStart { get; set; }

		[GameObjectAttributes]
		[Category(CATEGORY_ATTACKS)]
		public bool SpawnSequenceAttackUseEnemyAttackDirection { get; set; }

		[GameObjectAttributes]
		[Category(CATEGORY_ATTACKS)]
		public bool StrafeAttackProjectileSpawnByAnimationMessage { get; set; }

		[GameObjectAttributes]
		[Category(CATEGORY_ATTACKS)]
		public float StrafeAttackProjectileSpawnDelay { get; set; }

		[GameObjectAttributes]
		[Category(CATEGORY_ATTACKS)]
		public bool UseProjectileDirectionSettings { get; set; }

		/// <summary>
		/// This flag and the next five start true, so data has to turn them off explicitly.
		/// </summary>
		[GameObjectAttributes]
		[Category(CATEGORY_ATTACKS)]
		public bool FaceInstigatorOnHit { get; set; } = true;

		[GameObjectAttributes]
		[Category(CATEGORY_ATTACKS)]
		public bool NeedsTokenToAttack { get; set; } = true;

		[GameObjectAttributes]
		[Category("Wave")]
		public bool DeactivateInWaveWhenDead { get; set; } = true;

		[GameObjectAttributes]
		[Category(CATEGORY_HEALTH)]
		public bool EnemyDespawnOnDeath { get; set; } = true;

		[GameObjectAttributes]
		[Category(CATEGORY_MOVEMENT)]
		public bool KeepOnScreenDuringCombatStates { get; set; } = true;

		[GameObjectAttributes]
		[Category(CATEGORY_MOVEMENT)]
		public bool ShouldFaceSeekMovement { get; set; } = true;

		[GameObjectAttributes]
		[Category(CATEGORY_MOVEMENT)]
		public bool ShouldTryToAttackAtSeekDestination { get; set; } = true;

		[GameObjectAttributes]
		[Category(CATEGORY_MOVEMENT)]
		public bool ShouldIgnorePhysicsOnSpawn { get; set; }

		/// <summary>
		/// Starts at one second when the data gives no value.
		/// </summary>
		[GameObjectAttributes]
		[Category("Combat")]
		public float GrabReactionDuration { get; set; } = 1.0f;

		#endregion

		#region State

		/// <summary>The player this character is after; null when it has none.</summary>
		public Player Target { get; protected set; }

		/// <summary>
		/// Read-only view of the slot kept by CheckCombatRingSlot; it is null while no slot is
		/// held.
		/// </summary>
		public CombatRingSlot CombatRingSlot => _combatRingSlot;

		public EnemyAttackSettings CurrentEnemyAttack { get; protected set; }
		public int CurrentAttackStep { get; set; }

		/// <summary>Play speed of the character's animations (1 is normal).</summary>
		public float AnimationSpeed
		{
			// With no Animator the getter reports 1 and the setter drops the value. Setting 2
			// without an Animator still reads back as 1.
			get => Animator?.PlaySpeed ?? 1.0f;
			set
			{
				if (Animator != null)
					Animator.PlaySpeed = value;
			}
		}

		/// <summary>
		/// Method form of the AnimationSpeed setter, with the same no-Animator behaviour.
		/// </summary>
		public void SetAnimationSpeed(float speed)
		{
			AnimationSpeed = speed;
		}

		/// <summary>
		/// Overridable so a subclass can choose a different idle animation; by default it is
		/// IdleAnimName.
		/// </summary>
		protected virtual string GetIdleAnim()
		{
			return IdleAnimName;
		}

		/// <summary>Pulled by a web toward puller: held by it and moving at the given speed and acceleration.</summary>
		public void StartWebPulled(Character puller, Vector3 position, float speed, float accel)
		{
			// The puller holds this character already (SetGrabTarget); a grab reaction state would
			// let go of it when the pulled state replaces it.
			StopAttack();
			// The position snaps to the given point before the pulled state is entered, so the
			// pull starts from there.
			Position = position;
			// The state first: leaving the one it was in (seeking...) resets its movement.
			_fsm.ChangeState(WebPulledState);
			// Without a body or a puller, the state still changes but no pull speed is set.
			if (BodyComponent != null && puller != null)
			{
				// Math.Sign gives -1, 0 or 1. A puller at X=100 with this character at X=40 gives
				// +1, so the speed points toward the puller. Equal X gives 0, which zeroes the X
				// speed and the X max speed.
				float direction = Math.Sign(puller.Position.X - Position.X);
				// Y is zeroed and Z is kept, so the pull is purely along X.
				BodyComponent.Displacement.Speed = new Vector3(direction * speed, 0f, BodyComponent.Displacement.Speed.Z);
				BodyComponent.Displacement.MaxSpeed = new Vector3(direction * speed, 0f, BodyComponent.Displacement.MaxSpeed.Z);
				BodyComponent.Displacement.Acceleration = new Vector3(accel, 0f, BodyComponent.Displacement.Acceleration.Z);
			}
		}

		protected void StopWebPulled()
		{
			// Only Speed is cleared (X and Y, Z kept). MaxSpeed and Acceleration keep what
			// StartWebPulled set.
			if (BodyComponent != null)
				BodyComponent.Displacement.Speed = new Vector3(0f, 0f, BodyComponent.Displacement.Speed.Z);
		}

		/// <summary>
		/// State 26 by default; a subclass can override it so StartWebPulled enters a different
		/// state.
		/// </summary>
		protected virtual byte WebPulledState => 26;

		/// <summary>State ids under the names some enemies use.</summary>
		protected static class States
		{
			/// <summary>
			/// Same value as ENEMY_STATE_MOVE (8), and Turn matches FSM_TURNING_AROUND (23). These
			/// are two names for one id, so a change to one must be matched in the other.
			/// </summary>
			public const byte Seeking = 8;
			public const byte Turn = 23;
		}

		/// <summary>Whether the kill-enemies cheats may kill this character.</summary>
		public virtual bool CanBeCheatKilled => true;

		/// <summary>Whether a dive kick landing near it hits this character.</summary>
		public bool CanBeGroundHitByDiveKick { get; set; } = true;

		/// <summary>The character's body deals the attack to what it touches (a death explosion...).</summary>
		protected void StartBodyAttack(AttackStats attack)
		{
			CurrentAttack = attack as MeleeAttackStats;
			// A null attack leaves the damage info null through ?.
			CurrentAttackDamageInfo = attack?.GenerateDamageInfo(this);
			// The phase is set straight to Active, with no windup phase.
			CurrentAttackPhase = Paris.Engine.Combat.AttackPhase.Active;
			CurrentBodyAttackUseMulithitData = false;
		}

		protected void StopBodyAttack()
		{
			// After the shared StopAttack, the multi-hit flag is cleared as well.
			StopAttack();
			CurrentBodyAttackUseMulithitData = false;
		}

		/// <summary>The throw is over: the combo of the hero that threw this character ends.</summary>
		protected void ResetThrownAchievementCombo()
		{
			// Prefers the replicated thrower, falls back to the last grabber, and resets only when
			// that character is an IComboAchievementPlayer. A null from both does nothing.
			if ((SyncedThrownReactionInstigator ?? LastGrabInstigator) is IComboAchievementPlayer comboPlayer)
				comboPlayer.ResetAchievementCombo();
		}
		public bool CanBeMovedByClientAttack { get; set; } = true;
		/// <summary>
		/// Inactive or dead characters cannot be targeted.
		/// </summary>
		public bool CanBeTargeted => Active && !IsDead;
		public bool HasEnteredCombat { get; set; }
		public bool IgnoreReplicatedSpeed { get; set; }
		public bool IsInGrabAbort { get; protected set; }
		public bool SpawnActionIgnoreReplicatedPosition { get; set; }
		public float SpawnActionFallTargetPosition { get; set; }
		public bool CurrentBodyAttackUseMulithitData { get; set; }
		public bool HasChargeAttackCollidedWithPlayField { get; protected set; }
		public bool IsDespawning { get; protected set; }
		/// <summary>
		/// Guards against MaxHP of zero or less by returning 0. For example, HP 30 of MaxHP 120
		/// gives 0.25.
		/// </summary>
		public float HPRatio => MaxHP > 0 ? (float)HP / MaxHP : 0f;
		public Vector3 TeamSwapTargetPosition => Position;
		/// <summary>
		/// With no current attack the result is 0 and the extension is not added. A reach of 50
		/// with an extension of 10 gives 60.
		/// </summary>
		public float CurrentAttackReachX => CurrentAttack == null ? 0f : GetAttackReach(CurrentAttack) + AttackReachExtensionX;

		/// <summary>
		/// The cooldown is lowered each tick by TickTimers, so the character is ready once it
		/// reaches zero or below, unless it is dead.
		/// </summary>
		public virtual bool IsReadyToAttack => _attackCooldownTimer <= 0.0f && !IsDead;
		public virtual bool CanBlock => BlockPreventive > 0f || BlockIncoming > 0f;
		public virtual bool ShouldIgnoreWebPull => false;
		public virtual bool CanExplodeOnDeath => ProximitySelfDestructEnabled;
		/// <summary>
		/// All four must hold: no grudge reaction running, reaction cooldown expired, at least one
		/// grudge hit counted, and the grudge memory timer still above zero.
		/// </summary>
		public virtual bool IsGrudgeReactionAvailable => _grudgeReactionActive == false && _reactionCooldownTimer <= 0.0f && _grudgeHitReceivedCount > 0 && _grudgeRememberTimer > 0.0f;
		public virtual bool IsBlockCounterReactionAvailable => _reactionCooldownTimer <= 0.0f && _blockRememberTimer > 0.0f;
		/// <summary>
		/// CheckCombatRingSlot releases the slot whenever this turns false, for example when the
		/// character dies or loses its target.
		/// </summary>
		protected virtual bool CanAcquireCombatRingSlot => Target != null && !IsDead;
		protected virtual bool CanFaceTarget => Target != null;
		protected virtual bool CanRoamDuringAttackTime => true;
		protected virtual bool CanReenterKOState => true;
		protected virtual bool CanBeAffectedByPlayfieldPassiveSpeed => true;
		/// <summary>
		/// Becomes true once TickTimers has taken _selectNextAttackCheckTimer down to zero.
		/// </summary>
		protected virtual bool ReadyToFindTarget => _selectNextAttackCheckTimer <= 0.0f;
		public virtual bool UseSeekDestinationAngleThresholdAbort => true;
		public virtual bool ShouldNotifyDespawn => false;
		public virtual float CurrentMovementSpeedFactor => 1.0f;
		/// <summary>
		/// Default KO, knockdown-KO and get-up state ids; FinishKnockdownFall picks between KOState
		/// and GetUpState.
		/// </summary>
		protected virtual byte KOState => 15;
		protected virtual byte KnockdownKOState => 16;
		protected virtual byte GetUpState => 14;

		/// <summary>The state the character goes back to when its hurt reaction ends.</summary>
		protected byte _stateToReturnToOnHurtEnd = 7;

		/// <summary>
		/// A direct cast, so a subclass whose Replication is not a NonPlayerCharacterReplication
		/// throws InvalidCastException here.
		/// </summary>
		protected NonPlayerCharacterReplication ReplicationNPC => (NonPlayerCharacterReplication)Replication;

		protected EnemyMovementComponent _movementComponent;
		protected CombatRingSlot _combatRingSlot;
		protected CombatRingLayer _combatRingLayer = CombatRingLayer.None;
		protected float _combatRingUpdateTimer;
		protected bool _canAcquireSlotWithoutClaiming;
		protected bool _wantsToReleaseCurrentSlot;
		protected bool _preferGrabSlot;

		protected EnemyAttackSettings _selectedNextAttack;
		protected float _selectNextAttackCheckTimer;
		protected float _attackCooldownTimer;
		protected float _attackQuickRangedCheckTimer;
		/// <summary>
		/// These arrays start empty rather than null, so loops over them run zero times before
		/// attacks are set up.
		/// </summary>
		protected Enemy.EnemyAttackInstance[] _attackMeleeInstances = new Enemy.EnemyAttackInstance[0];
		protected Enemy.EnemyAttackInstance[] _attackRangedInstances = new Enemy.EnemyAttackInstance[0];
		protected float _nextAttackDelay;
		protected bool _hasStartedNextAttackDelay;
		protected bool _hasStartedNextAttackHop;
		protected bool _isInSpawnSequenceAttack;

		protected float _blockCheckTimer;
		protected float _blockRememberTimer;
		protected float _reactionCooldownTimer;
		protected int _grudgeHitReceivedCount;
		protected float _grudgeRememberTimer;
		protected bool _grudgeReactionActive;
		protected bool _grudgeReactionAttackArmor;

		protected float _distanceCheckTimer;
		protected float _movementCooldownTimer;
		protected float _seekFailureTimer;
		protected float _roamIdleTimer;
		protected float _roamBusyWalkingTimer;
		/// <summary>
		/// Nullable: while it has no value, TickTimers leaves it alone.
		/// </summary>
		protected float? _roamTimerDuringAttack;
		protected bool _isRoamSeeking;
		protected bool _isStrafeSeeking;
		protected float _strafeTargetHistoryRememberTimer;
		protected Projectile _strafeProjectile;
		protected bool _strafeProjectileSpawned;
		protected bool _chargeEnteredScreen;
		protected float _alwaysFaceTargetDistSqr;

		protected float _burnAutoDetonationTimer;
		protected float _burnRecoveryTimer;
		protected bool _hasBurnDetonated;

		protected bool _deathExplosionAttackArmed;
		protected ParticleFX _deathFX;
		protected bool _hasStartedDeathBlink;

		protected bool _forceReplicateAnimation;
		protected int _grabHitCount;
		protected float _grabHitDuration;
		protected bool _runInUseWalkSpeed;
		protected bool _isFlying;
		protected bool _landWhenFlyingInSpawnSequence;
		protected float _flyInSpawnGravity;
		protected float _flyInSpawnGravityAcceleration;
		protected float _flyingRecoverDelayTimer;

		protected SpawnSequencePlayer _spawnSequencePlayer;
		protected AnimatedEnemySpawner _spawner;
		protected FX _warning;

		#endregion

		/// <summary>
		/// Every NPC owns its movement component from construction, and the seek methods forward to
		/// it.
		/// </summary>
		protected NonPlayerCharacter()
		{
			_movementComponent = new EnemyMovementComponent(this);
		}

		/// <summary>
		/// The base tick runs first, then the timers are lowered by this frame's deltaTime.
		/// </summary>
		public override void Tick(float deltaTime)
		{
			base.Tick(deltaTime);
			TickTimers(deltaTime);
		}

		/// <summary>Counts down the timers no state counts down itself.</summary>
		protected virtual void TickTimers(float deltaTime)
		{
			// Timers are not clamped and keep going negative. Checks use <= 0, so after a 0.1
			// cooldown and a 0.25 frame the timer sits at -0.15 and still reads as expired.
			_attackCooldownTimer -= deltaTime;
			_reactionCooldownTimer -= deltaTime;
			_grudgeRememberTimer -= deltaTime;
			_blockRememberTimer -= deltaTime;
			_attackQuickRangedCheckTimer -= deltaTime;
			_selectNextAttackCheckTimer -= deltaTime;
			_movementCooldownTimer -= deltaTime;
			_seekFailureTimer -= deltaTime;
			_flyingRecoverDelayTimer -= deltaTime;
			if (_roamTimerDuringAttack.HasValue)
				_roamTimerDuringAttack -= deltaTime;
		}

		#region Combat ring

		/// <summary>
		/// A slot is valid only if it belongs to the current target's ring. Switching targets
		/// invalidates the old slot even though it is still held.
		/// </summary>
		protected virtual bool IsSlotValid(CombatRingSlot slot)
		{
			return slot != null && Target != null && slot.Ring == Target.CombatRing;
		}

		/// <summary>
		/// Keeps a slot in the target's combat ring: every updateInterval seconds (and whenever
		/// the slot was given up) it takes the closest free slot on the given layer. Returns false
		/// when no slot is held afterwards.
		/// </summary>
		protected virtual bool CheckCombatRingSlot(float deltaTime, CombatRingLayer layer, float updateInterval = 0.5f)
		{
			// Losing the right to a slot frees the held one right away.
			if (!CanAcquireCombatRingSlot || Target == null)
			{
				ReleaseCurrentSlot();
				return false;
			}

			_combatRingUpdateTimer -= deltaTime;
			// Between refreshes a valid slot is kept without searching, unless a release was
			// requested.
			if (_combatRingSlot != null && IsSlotValid(_combatRingSlot) && _combatRingUpdateTimer > 0.0f && !_wantsToReleaseCurrentSlot)
				return true;

			// The timer is reset before searching, so the next search waits a full interval
			// whether or not this one succeeds.
			_combatRingUpdateTimer = updateInterval;
			if (_wantsToReleaseCurrentSlot)
			{
				_wantsToReleaseCurrentSlot = false;
				ReleaseCurrentSlot();
			}

			// Passes _preferGrabSlot so that the ring can prefer grab slots when asked.
			CombatRingSlot newSlot = Target.CombatRing.GetClosestFreeSlot(this, layer, _preferGrabSlot);
			if (newSlot != null && newSlot != _combatRingSlot)
			{
				// The new slot is claimed before the old one is released, so a failed claim leaves
				// the old slot held. _canAcquireSlotWithoutClaiming skips the claim entirely.
				if (_canAcquireSlotWithoutClaiming || newSlot.Claim(this))
				{
					ReleaseCurrentSlot();
					_combatRingSlot = newSlot;
				}
			}
			// True whenever any slot is held, including the previous one when no new slot was
			// found.
			return _combatRingSlot != null;
		}

		protected virtual void ReleaseCurrentSlot()
		{
			if (_combatRingSlot != null)
			{
				// Release is called with this character before the reference is dropped, so the
				// ring knows the slot is free.
				_combatRingSlot.Release(this);
				_combatRingSlot = null;
			}
		}

		#endregion

		#region Seeking

		public virtual void SetSeekDestination(Vector2? destination, bool replicate)
		{
			// A null destination stops seeking instead of setting one.
			if (destination.HasValue)
				_movementComponent.SetSeekDestination(destination.Value, replicate);
			else
				_movementComponent.StopSeeking();
			if (replicate)
				ReplicateCurrentSeekDestination();
		}

		protected virtual void ReplicateCurrentSeekDestination()
		{
			// Only EnemyReplication carries the seek flag; other replication types ignore the
			// request.
			if (Replication is EnemyReplication replication)
				replication.ReplicateSeekDestination = true;
		}

		/// <summary>Where to go before entering the given state; null to start it in place.</summary>
		protected virtual Vector2? GetMoveToStartActionDestination(byte state)
		{
			return null;
		}

		public virtual bool CheckCornered()
		{
			// Cornered means a non-zero X collision with either the camera bounds or the
			// playfield, on either side.
			return BodyComponent != null && (BodyComponent.CameraCollision.X != 0 || BodyComponent.PlayfieldCollision.X != 0);
		}

		#endregion

		#region Combat

		protected virtual void EnterCombat()
		{
			HasEnteredCombat = true;
		}

		protected virtual void FinishHurt()
		{
			// Returns to the state stored in _stateToReturnToOnHurtEnd, which starts at 7.
			_fsm.ChangeState(_stateToReturnToOnHurtEnd);
		}

		protected virtual void FinishKnockdownFall()
		{
			// A dead character goes to KOState instead of getting up.
			_fsm.ChangeState(IsDead ? KOState : GetUpState);
		}

		/// <summary>Activates the pickup linked in PickupToDropHandle at this character's place.</summary>
		protected virtual void DropPickup()
		{
			// Does nothing when the handle or its target is missing, or when the target is not an
			// Actor2d.
			if (PickupToDropHandle?.Target is Actor2d pickup)
			{
				// When snapping, the offset is used as an absolute position. Otherwise it is
				// relative: Position (200,0,30) with offset (0,0,10) gives (200,0,40).
				pickup.Position = SnapRewardToLocation ? SnapRewardOffset : Position + SnapRewardOffset;
				pickup.Active = true;
			}
		}

		protected virtual void PlayAttackWarning(Paris.Engine.Data.Direction direction)
		{
			if (_warning != null)
			{
				// The warning is flipped only for Left; every other direction shows it unflipped.
				_warning.HorizontalFlipped = direction == Paris.Engine.Data.Direction.Left;
				_warning.Visible = true;
			}
		}

		protected virtual void TickAttackWarning(float deltaTime)
		{
			// A hidden warning is not ticked.
			if (_warning != null && _warning.Visible)
				_warning.Tick(deltaTime);
		}

		protected virtual void StopAttackWarning(bool immediate = true)
		{
			// The warning is hidden the same way whatever immediate is set to.
			if (_warning != null)
				_warning.Visible = false;
		}

		protected virtual void InterruptSpawnSequence()
		{
			// Only clears the spawn-sequence attack flag.
			_isInSpawnSequenceAttack = false;
		}

		#endregion
	}
}
