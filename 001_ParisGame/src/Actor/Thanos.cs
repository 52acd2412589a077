/*
 * Drives the Thanos boss by adding five states to the enemy state machine, all of them about a
 * throne phase. The cosmic-drone attack spawns drones and hops him to ThroneRetreatHopPosition
 * with _hopNextState set to ThroneRetreat, so FinishHop enters the retreat. There he is
 * unhurtable, summons turrets after a delay and makes the non-diagonal ones shoot. A shot from the
 * diagonal turret starts ThroneHurt, which ends in a hop down through HopKnockdown into a timed
 * Vulnerable window and then Windup. Separately, blocked hits count toward a grab that is
 * replicated through a one-shot packet flag, and the ranged energy blast first hops him across the
 * arena.
 */
namespace Paris.Game.Actor
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.ComponentModel;
	using global::System.IO;
	using global::System.Linq;
	using Paris.Engine;
	using Paris.Engine.Attributes;
	using Paris.Engine.Audio;
	using Paris.Engine.Data;
	using Paris.Engine.Damage;
	using Paris.Engine.FSM;
	using Paris.Engine.Graphics.Animations;
	using Paris.Engine.Helper;
	using Paris.Engine.Input;
	using Paris.Engine.Messaging;
	using Paris.Engine.Scene;
	using Paris.Game.Attacks;
	using Paris.Game.Data;
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;
	using Paris.Engine.Combat;

	public class Thanos : Boss
	{
		/// <summary>
		/// State ids cast to byte for _fsm, checked and set next to EnemyState values; Count and
		/// Custom both equal 39, one past Vulnerable.
		/// </summary>
		protected enum ThanosState
		{
			ThroneRetreat = 34,
			ThroneHurt = 35,
			HopKnockdown = 36,
			CosmicDrones = 37,
			Vulnerable = 38,

			Count = 39,
			Custom = Count,
		}

		/// <summary>The attack state under the name this file uses: the energy blast is the enemy's ranged attack.</summary>
		protected new enum EnemyAttackState
		{
			UnknownAttack0 = Enemy.EnemyAttackState.AttackRanged,
		}

		/// <summary>
		/// GetStateByEnemyAttackState maps CosmicDrones here to ThanosState.CosmicDrones, and
		/// GetAttackStateNames adds this enum's names to the base list.
		/// </summary>
		protected enum ThanosAttackState
		{
			CosmicDrones = 9,
		}

		protected const string CATEGORY_BOSS_THANOS = "Boss - Thanos";

		/// <summary>
		/// Turrets spawned for the current throne retreat; DespawnTurrets kills them but keeps the
		/// list, and CheckDespawnedTurrets is what empties it.
		/// </summary>
		private List<ThanosTurret> _activeTurrets = new List<ThanosTurret>();
		[GameObjectAttributes]
		[ActorPath("Enemy", typeof(EnemyCosmicDrone))]
		[Category(CATEGORY_BOSS_THANOS)]
		public string CosmicDroneActor { get; set; }

		[GameObjectAttributesAttribute(GameObjectAttributes.PropertyScope.Global)]
		[Category(CATEGORY_BOSS_THANOS)]
		public Vector3 ThroneRetreatHopPosition { get; set; }

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_THANOS)]
		public int BlockAttackCountBeforeGrab { get; set; } = 2;
		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_THANOS)]
		[Description("Attack used to initiate Grab")]
		public AttackID GrabAttack { get; set; } = new AttackID();
		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_THANOS)]
		[Description("Sound to deactivate at the end of EnergyBlast")]
		public SoundID EnergyBlastSFX { get; set; } = new SoundID();

		[GameObjectAttributes(GameObjectAttributes.PropertyScope.Global)]
		[Category(CATEGORY_BOSS_THANOS)]
		[Description("Turrets group to summon")]
		public GroupID TurretSummonGroup { get; set; } = new GroupID();

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_THANOS)]
		[Description("Delay before turrets spawn in ThroneRetreat")]
		public float TurretSummonDelay { get; set; } = 5.0f;

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_THANOS)]
		[Description("Delay between turret shoot")]
		public float TurretShootDelay { get; set; } = 1.5f;

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_THANOS)]
		[Description("Animation for ThroneRetreat Start")]
		public AnimationID ThroneRetreatAnimStart { get; set; } = new AnimationID();

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_THANOS)]
		[Description("Animation for ThroneRetreat")]
		public AnimationID ThroneRetreatAnim { get; set; } = new AnimationID();

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_THANOS)]
		[Description("Delay before Thanos returns on playfield if not hit by turret")]
		public float ThroneRetreatFailsafe { get; set; } = 30.0f;

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_THANOS)]
		[Description("Bounce down and get up anim after falling off the throne.")]
		public AnimationID DownGetupVulnerableAnim { get; set; } = new AnimationID();

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_THANOS)]
		[Description("Vulnerable anim")]
		public AnimationID VulnerableAnim { get; set; } = new AnimationID();

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_THANOS)]
		[Description("Hitstun anim when in Vulnerable state")]
		public AnimationID VulnerableHitstunAnim { get; set; } = new AnimationID();

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_THANOS)]
		[Description("Anim to traisition from Vulnerable to Idle state")]
		public AnimationID VulnerableToIdleAnim { get; set; } = new AnimationID();

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_THANOS)]
		public float VulnerableDuration { get; set; } = 1.0f;

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_THANOS)]
		[Description("Amount of damage before Thanos goes out of Vulnerable state")]
		public int VulnerableDamageThreshold { get; set; } = 100;

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_THANOS)]
		[Description("Hurt duration factor when staggered on the throne.")]
		public float ThroneHurtDurationFactor { get; set; } = 0.5f;

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_THANOS)]
		[Description("Intensity of the hop when falling off the throne.")]
		public float ThroneHurtHopHopIntensity { get; set; } = 300;

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_THANOS)]
		[Description("Duration of the hop when falling off the throne.")]
		public float ThroneHurtHopHopDuration { get; set; } = 0.5f;

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_THANOS)]
		[Description("Intensity of the camera shake while staggered on the throne.")]
		public Vector2 ThroneHurtCameraShakeIntensity { get; set; } = new Vector2(2f, 2f);

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_THANOS)]
		[Description("Duration of the camera shake while staggered on the throne.")]
		public float ThroneHurtCameraShakeDuration { get; set; } = 0.5f;

		/// <summary>
		/// Restarted with HurtDuration on each hurt while Vulnerable and counted down while the
		/// hitstun animation plays.
		/// </summary>
		private float _stunnedHurtTimer;
		/// <summary>
		/// Remaining Vulnerable time, set from VulnerableDuration when the knockdown hop lands;
		/// while above zero CanGrudgeOnHurtEnd is false.
		/// </summary>
		private float _stunnedTimer;
		/// <summary>
		/// Damage taken while Vulnerable, zeroed when the knockdown hop lands; reaching
		/// VulnerableDamageThreshold ends the window early.
		/// </summary>
		private int _stunnedDamageCounter;

		/// <summary>
		/// Non-projectile blocked hits since Block was entered.
		/// </summary>
		private int _blockedAttackCounter;
		/// <summary>
		/// Set when Block switches to GrabAntic; written once into the next packet and then
		/// cleared.
		/// </summary>
		private bool _replicateLaunchGrabAntic;

		private float _energyBlastTargetY;
		private Projectile _energyBlastProj;

		/// <summary>
		/// State to enter once a hop finishes; IdleActive means none is pending.
		/// </summary>
		private byte _hopNextState;
		private EnemyAttackSettings _hopNextAttack;

		/// <summary>
		/// Index in the shuffled spawn order of the turret that becomes diagonal; chosen again on
		/// each ThroneRetreat exit for the next retreat.
		/// </summary>
		private int _diagonalTurretIndex;

		private bool _didSpawnTurretSummon;
		private float _turretShootTimer;

		/// <summary>
		/// HurtDurationFactor saved on throne hurt start and put back when ThroneHurt exits.
		/// </summary>
		private float _oldHurtDurationFactor;

		protected override bool CanGrudgeOnHurtEnd => _stunnedTimer <= 0.0f;

		public override bool CanUpdateSummons => false;

		/// <summary>
		/// Also asks for a network update while the grab flag is pending, so the flag gets sent.
		/// </summary>
		public override bool ShouldUpdateNetwork => base.ShouldUpdateNetwork || _replicateLaunchGrabAntic;

		/// <summary>
		/// While falling from the throne, landing plays the bounce-down and get-up animation
		/// instead of the base choice.
		/// </summary>
		protected override AnimationID HopLandAnimationOverride => _fsm.IsInState((byte)ThanosState.HopKnockdown) ? DownGetupVulnerableAnim : base.HopLandAnimationOverride;

		public override void Init()
		{
			base.Init();

			_didSpawnTurretSummon = false;
			_activeTurrets.Clear();

			// Binding each AnimationID to this actor's Animator lets its ID and GetAnimID resolve
			// against it.
			ThroneRetreatAnim.Source = Animator;
			ThroneRetreatAnimStart.Source = Animator;

			VulnerableAnim.Source = Animator;
			VulnerableHitstunAnim.Source = Animator;
			VulnerableToIdleAnim.Source = Animator;

			DownGetupVulnerableAnim.Source = Animator;

			CanGrab = true;

			// Pools are created only outside editor mode: the instanced turret group is sized to
			// its member count, and two cosmic drones are pooled, the most StateCosmicDrones
			// spawns at once, when enraged.
			if (!GameContextManager.Singleton.EditorMode)
			{

				AddGroupToInstancedGroupPool(TurretSummonGroup);

				GameObjectPoolManager.Singleton.AddPool(CosmicDroneActor, 2, true);
			}
		}

		public override void Reset()
		{
			base.Reset();

			_didSpawnTurretSummon = false;
			_turretShootTimer = 0.0f;
			_activeTurrets.Clear();

			_replicateLaunchGrabAntic = false;

			// IdleActive is the value FinishHop treats as having no pending state.
			_hopNextState = (byte)EnemyState.IdleActive;
			_hopNextAttack = null;

			_energyBlastProj = null;

			if (!GameContextManager.Singleton.EditorMode)
			{
				
						ResetGroupPool(TurretSummonGroup);
				
			}
		}

		/// <summary>
		/// Registers an instanced pool with one slot per template member; does nothing when the
		/// group does not resolve.
		/// </summary>
		private void AddGroupToInstancedGroupPool(GroupID templateGroupID)
		{
			var group = templateGroupID.GetGroup();
			if (group != null)
			{
				GameObjectPoolManager.Singleton.AddInstancedGroupPool(templateGroupID, group.Members.Count());
			}
		}

		/// <summary>
		/// Deactivates every resolvable scene object in the template group and clears its
		/// StartActive, so turrets are not active after a reset.
		/// </summary>
		private void ResetGroupPool(GroupID templateGroupID)
		{
			var templateGroup = templateGroupID.GetGroup();
			if (templateGroup != null)
			{
				foreach (KeyValuePair<Guid, GameObjectGroup.GroupMembership> pair in templateGroup.Members)
				{
					var member = Scene2d.Active.Registry.Resolve(pair.Key);
					if (member != null)
					{
						member.StartActive = false;
						member.Active = false;
					}
				}
			}
		}

		protected override void AddStates()
		{
			base.AddStates();

			_fsm.AddState(new State(StateThroneRetreat));
			_fsm.AddState(new State(StateThroneHurt));
			_fsm.AddState(new State(StateHopKnockdown));
			_fsm.AddState(new State(StateCosmicDrones));
			_fsm.AddState(new State(StateVulnerable));
		}

		protected override void WritePacketInternal(BinaryWriter packetWriter, bool forGameSync)
		{
			// ReadPacketInternal reads this bool before the base data, so the write has to come
			// first here too; clearing it makes the grab start replicate only once.
			packetWriter.Write(_replicateLaunchGrabAntic);
			_replicateLaunchGrabAntic = false;

			base.WritePacketInternal(packetWriter, forGameSync);
		}

		protected override void ReadPacketInternal(BinaryReader packetReader, bool forGameSync)
		{
			if (packetReader.ReadBoolean())
			{
				// A receiver that gets the flag starts the grab antic itself.
				_fsm.ChangeState((byte)(int)MeleeCharacter.MeleeCharacterState.GrabAntic);
			}

			base.ReadPacketInternal(packetReader, forGameSync);
		}

		public override bool Hurt(int damage)
		{
			bool alive = base.Hurt(damage);

			// Only damage that leaves him alive and lands during Vulnerable counts; for example
			// with a threshold of 100, hits of 30, 40 and 35 reach 105 and end the window.
			if (alive && _fsm.IsInState((byte)ThanosState.Vulnerable))
			{
				_stunnedDamageCounter += damage;
			}

			return alive;
		}

		public override void Tick(float deltaTime)
		{
			base.Tick(deltaTime);
		}

		protected override bool IsStateAttackState(EnemyState state)
		{
			if (state == (EnemyState)ThanosState.CosmicDrones)
			{
				return true;
			}

			return base.IsStateAttackState(state);
		}

		public override List<string> GetAttackStateNames()
		{
			List<string> attackStatsNames = base.GetAttackStateNames();
			GetAttackStateNamesAddStates(attackStatsNames, typeof(ThanosAttackState));

			return attackStatsNames;
		}

		protected override Vector2? GetMoveToStartActionDestination(byte state)
		{
			// Before a combo he keeps his X and moves only to the target's Y, clamped to the
			// attack area; with top Y 100 and bottom Y 300, a target at Y 350 gives 300.
			if (state == (byte)EnemyState.ComboAntic)
			{
				var destX = Position.X;
				var destY = Target.Position.Y;
				destY = ParisMath.Clamp(destY, AttackPositionTopLeft.Y, AttackPositionBottomLeft.Y);
				return new Vector2(destX, destY);
			}

			return base.GetMoveToStartActionDestination(state);
		}

		protected override byte GetStateByEnemyAttackState(byte state)
		{
			if (state == (byte)ThanosAttackState.CosmicDrones)
			{
				return (byte)ThanosState.CosmicDrones;
			}

			return base.GetStateByEnemyAttackState(state);
		}

		protected override void ProcessAttackResult(AttackResult attackResult, AttackResultProcessType processType)
		{
			// The state is read before the base call so the checks below use the state the hit
			// landed in, even if the base call changes it.
			byte currentState = _fsm.CurrentState;
			base.ProcessAttackResult(attackResult, processType);

			switch (attackResult.Result)
			{
				case (int)AttackResultType.MilestoneHurt:
					if (currentState == (byte)ThanosState.Vulnerable)
					{
						// Re-entering Vulnerable while the hitstun animation plays makes its Enter
						// step take the StartNormalHit branch, and the timer sets how long the
						// hitstun repeats.
						_stunnedHurtTimer = HurtDuration;
						Face(Target);

						PlayAnimation(VulnerableHitstunAnim.ID, false, 1.0f);

						_fsm.ChangeState((byte)ThanosState.Vulnerable);
					}
					break;

				case (int)AttackResultType.MilestoneBlocked:
					// Blocked projectiles do not count toward the grab.
					if (!(attackResult.Instigator is Projectile))
					{
						_blockedAttackCounter++;
					}
					break;
			}

		}

		protected override bool StartEnemyAttack(EnemyAttackSettings atk)
		{
			// The energy blast first hops to the far side: if he stands left of
			// AttackPositionCenter he goes to AttackPositionTopRight.X, otherwise to
			// AttackPositionTopLeft.X, at the target's current Y.
			if (atk.EnemyAttackState.Index == (int)EnemyAttackState.UnknownAttack0)
			{
				// energy blast jumps at the player
				float destX = (Position.X < AttackPositionCenter.X) ? AttackPositionTopRight.X : AttackPositionTopLeft.X;
				Vector2 dest = new Vector2(destX, Target.Position.Y);
				_energyBlastTargetY = Target.Position.Y;

				// The attack is kept for FinishHop, which starts it through base.StartEnemyAttack
				// so this override is not hit again and does not hop a second time.
				_hopNextAttack = atk;
				_hopNextState = (byte)EnemyState.IdleActive;

				if (HasAuthority)
				{
					Vector3 startPosition = FindValidHopDestination(dest);
					StartHop(startPosition, true, 0.5f);
				}
				return true;
			}

			return base.StartEnemyAttack(atk);
		}

		public override AttackResult ApplyAttack(GameObject2d attacker, int attackBoxIndex, DamageInfo dmg, int vulnerabilityBoxIndex)
		{
			// Only a shot from a diagonal ThanosTurret is treated as a throne hit, and not during
			// HopKnockdown. The result is forced to MilestoneHurt, the shot is told and killed,
			// the throne stagger starts facing that turret and all turrets are killed. Any other
			// damage goes straight to the base.
			if (dmg.Owner is ShotProjectile shots)
			{
				if (shots.Owner is ThanosTurret turret)
				{
					if (turret.IsDiagonal && !_fsm.IsInState((byte)ThanosState.HopKnockdown))
					{
						var result = base.ApplyAttack(attacker, attackBoxIndex, dmg, vulnerabilityBoxIndex);
						result.Result = (int)AttackResultType.MilestoneHurt;
						shots.OnAttackOutcome(result, attackBoxIndex, vulnerabilityBoxIndex);
						shots.Kill(true);

						OnThroneHurtStart(turret.Position);
						DespawnTurrets();
						
						return result;
					}
				}
			}

			return base.ApplyAttack(attacker, attackBoxIndex, dmg, vulnerabilityBoxIndex);
		}

		protected override Projectile ShootProjectileAttack(ProjectileSpawnInfo projectileSpawnInfo)
		{
			var proj = base.ShootProjectileAttack(projectileSpawnInfo);

			// A projectile fired during ComboAntic is kept as the energy blast so
			// StateAttackRanged can kill it on exit if he is KO.
			if (_fsm.IsInState((byte)EnemyState.ComboAntic))
			{
				_energyBlastProj = proj;
			}

			return proj;
		}

		private void OnThroneHurtStart(Vector3 turretPosition)
		{
			Face(turretPosition);

			// Pushback stays off and the hurt factor is swapped until StateThroneHurt exits, which
			// restores both.
			_pushback.CanBePushedBack = false;
			_oldHurtDurationFactor = HurtDurationFactor;
			HurtDurationFactor = ThroneHurtDurationFactor;

			if (HasAuthority)
			{
				_fsm.ChangeState((byte)ThanosState.ThroneHurt);
			}
		}

		private void OnThroneHurtFinish()
		{
			// Lands on the playfield floor height under AttackPositionCenter.
			var floorHeight = Scene2d.Active.Playfield.GetHeightAtPos(AttackPositionCenter);
			Vector3 hopPos = new Vector3(AttackPositionCenter.X, AttackPositionCenter.Y, floorHeight.Height);

			if (HasAuthority)
			{
				// StartHop runs while the state is still ThroneHurt, so any hop intensity or
				// duration read during it gets the throne values from the overrides below.
				StartHop(hopPos, true, 1.5f);
			}

			_fsm.ChangeState((byte)ThanosState.HopKnockdown);
		}

		protected override float GetEffectiveHopIntensity(bool far)
		{
			return (!_fsm.IsInState((byte)ThanosState.ThroneHurt)) ? base.GetEffectiveHopIntensity(far) : ThroneHurtHopHopIntensity;
		}

		protected override float GetEffectiveHopDuration(bool far)
		{
			return (!_fsm.IsInState((byte)ThanosState.ThroneHurt)) ? base.GetEffectiveHopDuration(far) : ThroneHurtHopHopDuration;
		}

		protected override void StopHop()
		{
			// On the hop up to the throne the body is frozen in place and the hop is marked done,
			// without the base landing handling.
			if (_hopNextState == (byte)ThanosState.ThroneRetreat)
			{
				BodyComponent.Displacement.ResetSpeed();
				BodyComponent.Enabled = false;

				_hopFinished = true;
				return;
			}

			base.StopHop();
		}

		protected override void FinishHop()
		{
			// Landing from the throne fall opens the Vulnerable window with a fresh timer and
			// damage count.
			if (_fsm.IsInState((byte)ThanosState.HopKnockdown))
			{
				_stunnedDamageCounter = 0;
				_stunnedTimer = VulnerableDuration;

				if (HasAuthority)
				{
					_fsm.ChangeState((byte)ThanosState.Vulnerable);
				}
			}

			// A hop that began in ThroneRetreat, such as the failsafe hop, ends by clearing
			// turrets and going to Windup.
			if (_fsm.PreviousState == (int)ThanosState.ThroneRetreat)
			{
				CanBeHurt = true;

				if (HasAuthority)
				{
					CheckDespawnedTurrets();
					_fsm.ChangeState((byte)EnemyState.Windup);
				}
			}

			// On the authority, a pending attack is started first; otherwise a pending state is
			// entered, and either one is then cleared. Only non-authority peers call
			// base.FinishHop here.
			if (HasAuthority)
			{
				if (_hopNextAttack != null)
				{
					base.StartEnemyAttack(_hopNextAttack);

					_hopNextAttack = null;
				}
				else if (_hopNextState != (byte)EnemyState.IdleActive)
				{
					_fsm.ChangeState(_hopNextState);

					_hopNextState = (byte)EnemyState.IdleActive;
				}
			}
			else
			{
				base.FinishHop();
			}
		}

		protected void SpawnTurrets()
		{
			// Template members are resolved and shuffled, so which scene object the diagonal index
			// picks changes between retreats.
			var templateGroup = TurretSummonGroup.GetGroup();

			_tempGameObjectList.Clear();
			foreach (var pair in templateGroup.Members)
			{
				var group = Scene2d.Active.Registry.Resolve(pair.Key);
				if (group != null)
				{
					_tempGameObjectList.Add(group);
				}
			}

			Helpers.Shuffle(_tempGameObjectList, ParisMath.DefaultRandomizer);

			for (int i = 0; i < templateGroup.GetValidMemberCount(); i++)
			{
				var summon = GameObjectPoolManager.Singleton.SpawnSceneInstance(_tempGameObjectList[i], true, true);
				summon.Creator = this;
				_activeSummons.Add(summon);

				var turret = summon as ThanosTurret;
				if (turret != null)
				{
					turret.IsDiagonal = false;
					turret.Thanos = this;
					_activeTurrets.Add(turret);


					// The diagonal setup is done locally and also sent as a message to the turret.
					if (i == _diagonalTurretIndex)
					{
						turret.SetupDiagonal();
						SendMessage(turret, MessageTypes.MsgSetupDiagonal, null, true, true);
					}
				}
			}
		}

		protected void DespawnTurrets()
		{
			foreach (var turret in _activeTurrets)
			{
				turret.Kill();
			}
		}

		/// <summary>
		/// Despawns turrets that are still active, then empties the list so the next retreat starts
		/// clean.
		/// </summary>
		protected void CheckDespawnedTurrets()
		{
			foreach (var turret in _activeTurrets)
			{
				if (turret.Active)
				{
					turret.Despawn();
				}
			}

			_activeTurrets.Clear();
		}

		/// <summary>
		/// Spawns summons from a group without going over SummonMaxCount. If the whole group fits
		/// it is spawned as an instanced group; otherwise random members fill the remaining slots.
		/// For example, with a maximum of 5, 3 active and 4 in the group, 7 is over 5, so 2
		/// shuffled members are spawned.
		/// </summary>
		protected void SpawnGroupActors(GroupID templateGroupID)
		{
			var templateGroup = templateGroupID.GetGroup();
			if (templateGroup == null)
			{
				return;
			}

			if (_activeSummons.Count >= SummonMaxCount)
			{
				return;
			}

			if (_activeSummons.Count + (templateGroup.GetValidMemberCount()) <= SummonMaxCount)
			{
				_tempGameObjectList.Clear();
				GameObjectPoolManager.Singleton.SpawnInstancedGroup(templateGroupID, _tempGameObjectList, true, true);

				foreach (var summon in _tempGameObjectList)
				{
					summon.Creator = this;
					_activeSummons.Add(summon);
				}
			}
			else
			{
				_tempGameObjectList.Clear();
				foreach (var pair in templateGroup.Members)
				{
					var group = Scene2d.Active.Registry.Resolve(pair.Key);
					if (group != null)
					{
						_tempGameObjectList.Add(group);
					}
				}

				Helpers.Shuffle(_tempGameObjectList, ParisMath.DefaultRandomizer);

				int summonQuantity = SummonMaxCount - _activeSummons.Count;
				for (int i = 0; i < summonQuantity; i++)
				{
					var summon = GameObjectPoolManager.Singleton.SpawnSceneInstance(_tempGameObjectList[i], true, true);
					summon.Creator = this;
					_activeSummons.Add(summon);
				}
			}
		}


		protected override void FinishHurt()
		{

			// Ending ThroneHurt leads into the fall off the throne instead of the base hurt
			// ending.
			if (_fsm.IsInState((byte)ThanosState.ThroneHurt))
			{
				OnThroneHurtFinish();
			}
			else
			{
				base.FinishHurt();
			}
		}

		protected override void StateAttackRanged(StateStep stateStep, float deltaTime)
		{

			switch (stateStep)
			{
				case StateStep.Enter:
					Face(AttackPositionCenter);
					break;

				case StateStep.Update:
					if (Animator.Finished)
					{
						// When the loop animation finishes, the attack moves on to its recovery
						// phase.
						if (CurrentAttackPhase == AttackPhase.Loop)
						{
							if (Animator.CurrentAnimationName == CurrentAttack.AnimNormal.AnimLoop.ID)
							{
								CurrentAttackPhase = AttackPhase.AnimRecovery;
							}
						}
					}

					break;

				case StateStep.Exit:
					// The blast sound is stopped on every exit; the projectile is killed only when
					// he leaves the state KO.
					AudioManagerBase.Singleton.StopSound(EnergyBlastSFX, true);

					if (IsKO && _energyBlastProj != null)
					{
						if (_energyBlastProj.Active)
						{
							_energyBlastProj.Kill(false);
						}
					}
					_energyBlastProj = null;
					break;
			}

			BaseStateAttack(stateStep, deltaTime);
		}

		public override void StateBlock(StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
				case StateStep.Enter:
					_blockedAttackCounter = 0;
					break;

				case StateStep.Update:
					// With the default of 2, the second blocked non-projectile hit makes him grab.
					if (_blockedAttackCounter >= BlockAttackCountBeforeGrab)
					{
						_fsm.ChangeState((byte)(int)MeleeCharacter.MeleeCharacterState.GrabAntic);
						_replicateLaunchGrabAntic = true;
					}

					break;
			}

			base.StateBlock(stateStep, deltaTime);
		}

		protected override void StateGrabAntic(StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
				case StateStep.Enter:
					// Puts the configured grab attack in place before the base antic logic runs.
					CurrentAttack = GrabAttack.GetAttack<MeleeAttackStats>();
					break;
			}

			base.StateGrabAntic(stateStep, deltaTime);
		}

		protected override void StartGrabMultiHitAttack(MeleeAttackStats grabMultiHitAttack)
		{
			CurrentAttack = grabMultiHitAttack;

			var startAnim = CurrentAttack.AnimNormal.AnimStart;
			var loopAnim = CurrentAttack.AnimNormal.AnimLoop;
			float loopDuration = 0;
			if (Animator.TryGetAnimationByName(loopAnim.ID, out int animIndex))
			{
				loopDuration = Animator.GetAnimationDuration(animIndex);
			}

			// The time between hits is the largest of MultiHitDelay, the loop animation length and
			// MinimumGrabDuration. Starting the timer at 75% makes the first hit come after a
			// quarter interval. For example, a 0.4 delay and a 0.6 loop give 0.6, a 0.45 start
			// and, with 3 hits, a GrabDuration of 2.25.
			_grabHitDuration = Math.Max(CurrentAttack.MultiHitDelay, loopDuration);
			if (CurrentAttack is EnemyAttackStats enemyAtk)
			{
				_grabHitDuration = Math.Max(_grabHitDuration, enemyAtk.MinimumGrabDuration);
			}

			_localTimer = _grabHitDuration * 0.75f;

			GrabDuration = (CurrentAttack.MultiHitCount * _grabHitDuration) + _localTimer;

			PlayAnimation(startAnim.ID, false);
		}

		protected override void UpdateGrabMultiHitAttack(float deltaTime)
		{
			var loopAnim = CurrentAttack.AnimNormal.AnimLoop;

			// Nothing is counted until the start animation finishes and the loop begins.
			if (Animator.CurrentAnimation.Name == CurrentAttack.AnimNormal.AnimStart.ID)
			{
				if (Animator.Finished)
				{
					PlayAnimation(loopAnim.ID, false);
				}
				else
				{
					return;
				}
			}


			_localTimer += deltaTime;
			if (_localTimer < _grabHitDuration)
			{
				return;
			}
			_localTimer = 0.0f;

			_grabHitCount++;
			// Once the hit count goes past MultiHitCount, the authority releases into the throw.
			if (_grabHitCount > CurrentAttack.MultiHitCount)
			{
				if (HasAuthority)
				{
					_fsm.ChangeState((byte)(int)MeleeCharacter.MeleeCharacterState.GrabReleaseThrow);
				}
				return;
			}

			if (CurrentAttack.MultiHitDelay > 0)
			{
				PlayAnimation(loopAnim.ID, false);
			}
		}

		protected void StateThroneRetreat(StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{

				case StateStep.Enter:
					CanBeHurt = false;
					// Snaps to the throne position with physics off, whatever the hop left.
					Position = ThroneRetreatHopPosition;
					BodyComponent.Displacement.ResetSpeed();
					BodyComponent.Enabled = false;

					_localTimer = 0;

					HorizontalFlipped = false;

					PlayAnimation(ThroneRetreatAnimStart.ID, false);
					break;

				case StateStep.Update:
					_localTimer += deltaTime;

					// UpdateSummons is called here only after the start animation ends, since
					// CanUpdateSummons is false.
					if (Animator.Finished && Animator.CurrentAnimationID == ThroneRetreatAnimStart.GetAnimID())
					{
						PlayAnimation(ThroneRetreatAnim.ID, false);
						UpdateSummons(deltaTime);
					}

					// Summon turrets
					if (HasAuthority && _localTimer >= TurretSummonDelay && !_didSpawnTurretSummon)
					{
						SpawnTurrets();
						_didSpawnTurretSummon = true;
					}

					// Shoot from a random pool (non-diagonal turret)
					if (HasAuthority && _didSpawnTurretSummon)
					{
						_turretShootTimer += deltaTime;
						if (_turretShootTimer >= TurretShootDelay)
						{
							int turretIndex;

							do
							{
								turretIndex = ParisMath.GetRandom(0, _activeTurrets.Count - 1);
							} while (_activeTurrets[turretIndex].IsDiagonal);

							_activeTurrets[turretIndex].Shoot();

							_turretShootTimer = 0;
						}
					}

					// Failsafe
					if (HasAuthority && _localTimer >= ThroneRetreatFailsafe)
					{
						var floorHeight = Scene2d.Active.Playfield.GetHeightAtPos(AttackPositionCenter);
						Vector3 hopPos = new Vector3(AttackPositionCenter.X, AttackPositionCenter.Y, floorHeight.Height);

						StartHop(hopPos, true, 0.5f);
						DespawnTurrets();
					}

					break;

				case StateStep.Exit:
					_didSpawnTurretSummon = false;
					_turretShootTimer = 0f;

					BodyComponent.Enabled = true;
					CanBeHurt = true;

					// Picks the diagonal turret for the next retreat from the template group's
					// valid member count.
					if (HasAuthority)
					{
						_diagonalTurretIndex = ParisMath.GetRandom(0, TurretSummonGroup.GetGroup().GetValidMemberCount() - 1);
					}
					break;
			}
		}

		private void StateThroneHurt(StateStep stateStep, float deltaTime)
		{
			// Runs the normal hurt logic first, then adds the throne-only setup and cleanup.
			StateHurt(stateStep, deltaTime);

			switch (stateStep)
			{
				case StateStep.Enter:
					CanBeHurt = false;
					BodyComponent.Displacement.ResetSpeed();

					Scene.ApplyGeneralCameraShake(ThroneHurtCameraShakeIntensity, ThroneHurtCameraShakeDuration, RumbleLevel.Medium, ParisInputType.Flag_VibrateController, 0);
					break;

				case StateStep.Exit:
					CanBeHurt = true;
					_pushback.CanBePushedBack = true;
					HurtDurationFactor = _oldHurtDurationFactor;
					break;
			}
		}

		protected override void StateHop(StateStep stateStep, float deltaTime)
		{
			base.StateHop(stateStep, deltaTime);

			switch (stateStep)
			{
				case StateStep.Enter:
					// Hops to or from the throne cannot be hurt; every hop exit makes him hurtable
					// again.
					if (_fsm.PreviousState == (int)ThanosState.ThroneRetreat || _hopNextState == (int)ThanosState.ThroneRetreat)
					{
						CanBeHurt = false;
					}
					break;

				case StateStep.Exit:
					CanBeHurt = true;
					break;
			}
		}

		protected void StateHopKnockdown(StateStep stateStep, float deltaTime)
		{
			// Uses the base hop logic directly, so the throne rule in this class's StateHop is not
			// applied here.
			base.StateHop(stateStep, deltaTime);

			switch (stateStep)
			{

				case StateStep.Enter:
					PlayAnimation(KnockdownAscendingAnim.ID, false);
					CanBeHurt = false;
					break;

				case StateStep.Update:
					// Switches from the ascending to the descending knockdown animation halfway
					// through the hop tween.
					if (_hopTween.Progress >= 0.5f && Animator.CurrentAnimationName == KnockdownAscendingAnim.ID)
					{
						PlayAnimation(KnockdownDescendingAnim.ID, false);
					}
					break;

				case StateStep.Exit:
					CanBeHurt = true;
					break;
			}
		}

		protected void StateCosmicDrones(StateStep stateStep, float deltaTime)
		{

			switch (stateStep)
			{
				case StateStep.Update:
					if (Animator.Finished)
					{
						// The pending state is set on every peer, so StopHop and StateHop
						// recognise the hop to the throne.
						_hopNextState = (byte)ThanosState.ThroneRetreat;
						_hopNextAttack = null;

						if (HasAuthority)
						{
							// Spawns one drone, or two when enraged, at random points in the
							// attack area. Each has an even chance of flying at FlightFloorOffset,
							// gets a random direction and is tracked as a summon.
							int droneQuantity = IsEnraged ? 2 : 1;
							for (int i = 0; i < droneQuantity; i++)
							{
								var isFlying = ParisMath.GetRandom() > 0.5f;

								var droneX = ParisMath.GetRandom(AttackPositionTopLeft.X, AttackPositionTopRight.X);
								var droneY = ParisMath.GetRandom(AttackPositionTopLeft.Y, AttackPositionBottomLeft.Y);
								var droneZ = (isFlying) ? GameSettings.Singleton.FlightFloorOffset : 0;
								var dronePos = new Vector3(droneX, droneY, droneZ);

								var drone = (EnemyCosmicDrone)GameObjectPoolManager.Singleton.SpawnObject(CosmicDroneActor, dronePos);
								drone.SetDirection(new Vector2(ParisMath.GetRandom(-1f, 1f), ParisMath.GetRandom(-1f, 1f)));
								drone.IsFlying = isFlying;
								_activeSummons.Add(drone);
							}

							StartHop(ThroneRetreatHopPosition, true, 1f);

						}
					}
					break;
			}

			BaseStateAttack(stateStep, deltaTime);
		}

		protected void StateVulnerable(StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
				case StateStep.Enter:
					CanBeHurt = true;

					if (HasAuthority)
					{
						CheckDespawnedTurrets();
					}

					// Horizontal movement is stopped and capped at zero; only gravity on Z can
					// move him.
					BodyComponent.Displacement.Speed = Vector3.Zero;
					BodyComponent.Displacement.MaxSpeed = new Vector3(0f, 0f, GravityMaxSpeed);

					if (Animator.CurrentAnimationID == VulnerableHitstunAnim.GetAnimID())
					{
						StartNormalHit(false);
					}
					else
					{
						PlayAnimation(VulnerableAnim.ID, false);
					}
					break;


				case StateStep.Update:
					if (Animator.Finished)
					{
						// After the get-up animation ends, the Vulnerable idle animation takes
						// over.
						if (Animator.CurrentAnimationID == GetUpAnim.GetAnimID())
						{
							PlayAnimation(VulnerableAnim.ID, false);
						}
					}

					if (Animator.CurrentAnimationID == VulnerableHitstunAnim.GetAnimID())
					{
						UpdateNormalHit(deltaTime);

						// Hitstun repeats while the timer lasts, then plays the Vulnerable idle
						// animation again.
						_stunnedHurtTimer -= deltaTime;
						if (Animator.Finished && _stunnedHurtTimer > 0)
						{
							PlayAnimation(VulnerableHitstunAnim.ID, false);
						}
						else if (_stunnedHurtTimer <= 0.0f)
						{
							StopNormalHit(false);
							PlayAnimation(VulnerableAnim.ID, false);
						}
					}

					// The window only counts down while he is not frozen; with VulnerableDuration
					// 1.0 it closes after one unfrozen second, or sooner if the damage threshold
					// is reached.
					if (!IsFrozen)
					{
						_stunnedTimer -= deltaTime;

						if (Animator.CurrentAnimationID != VulnerableToIdleAnim.GetAnimID())
						{
							if (_stunnedTimer <= 0.0f || _stunnedDamageCounter >= VulnerableDamageThreshold)
							{
								PlayAnimation(VulnerableToIdleAnim.ID, false);
							}
						}
						// The authority leaves for Windup only when the VulnerableToIdle animation
						// finishes.
						if (HasAuthority && Animator.Finished)
						{
							if (Animator.CurrentAnimationID == VulnerableToIdleAnim.GetAnimID())
							{
								_stunnedTimer = 0.0f;
								_fsm.ChangeState((byte)EnemyState.Windup);
							}
						}
					}

					break;
			}
		}
	}
}
