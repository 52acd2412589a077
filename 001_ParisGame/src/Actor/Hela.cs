/*
 * Runs a boss enemy with three extra attack states: falling meteors on random ground spots, a ring
 * of orbiting blades fired one at a time, and spike shots fired along configured horizontal lanes.
 * Every spawned projectile, local or received from the network, passes through
 * InitializeProjectile, which sorts it into _spinningProjectiles or _underworldProjectiles. Tick,
 * FinishHurt, FinishHop and the grab reaction then read those two lists to decide which attack to
 * resume or end. The authority picks destinations and fires shots, and sets replicate flags that
 * WritePacketInternal sends once and clears, in the order ReadPacketInternal reads them. A
 * cooldown timer limits how often the boss hops or flies away from a nearby player.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Combat;
using Paris.Engine.FSM;
using Paris.Engine.Graphics;
using Paris.Engine.Helper;
using Paris.Engine.Messaging;
using Paris.Engine.Physic;
using Paris.Engine.Scene;
using Paris.Engine.Types;
using Paris.Engine.Utilities;
using Paris.Game.Attacks;
using Paris.Game.System;
using Paris.Game.System.Attacks;

namespace Paris.Game.Actor
{
	public class Hela : Boss
	{
		protected const string CATEGORY_BOSS_HELA = "Boss - Hela";
		/// <summary>
		/// Compared against DistanceSquared, so 128 * 32 = 4096 rejects meteor landing spots closer
		/// than 64 units to one already chosen in the same cast.
		/// </summary>
		protected static readonly float METEOR_DIST_TOO_CLOSE_SQR = 128f * 32f;

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_HELA)]
		[Description("When player is within this range, Hela will attempt to jump away or grudge")]
		public float JumpAwayRange { get; set; } = 20;

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_HELA)]
		[Description("Cooldown before being able to jump away again")]
		public float JumpAwayCooldown { get; set; } = 3;

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_HELA)]
		[Description("Speed at which Hela moves when she's flying away as a bird")]
		public float FlyAwayMovementSpeedFactor { get; set; } = 2;

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_HELA)]
		public float HelBladesBlinkTime { get; set; } = 0.3f;

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_HELA)]
		[Description("Delay after shooting a blade and before moving on HelBlades")]
		public float HelBladesMoveDelay { get; set; } = 0.5f;

		/// <summary>
		/// Indexed by AttackShotIndex when Underworld Spikes projectiles spawn, so the list needs
		/// at least as many entries as the attack has shots; an assert fires otherwise.
		/// </summary>
		[GameObjectAttributes(GameObjectAttributes.PropertyScope.MAP)]
		[Category(CATEGORY_BOSS_HELA)]
		[Description("Positions on the Y Axis for Underworld Spikes")]
		public List<float> UnderworldSpikesLanesY { get; set; } = new List<float>();

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_HELA)]
		[Description("Distance from UnderworldSpikesLanesY values when spikes are targetting the ground lanes")]
		public float UnderworldSpikesGroundHeight { get; set; }

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_HELA)]
		[Description("Distance from UnderworldSpikesLanesY values when spikes are targetting the flight lanes")]
		public float UnderworldSpikesFlightHeight { get; set; } = 80;

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_HELA)]
		public DerivedAttackID<EnemyAttackStats> UnderworldSpikesAttackID { get; set; } = new DerivedAttackID<EnemyAttackStats>();

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_HELA)]
		public DerivedAttackID<EnemyAttackStats> HelBladesAttackID { get; set; } = new DerivedAttackID<EnemyAttackStats>();

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_HELA)]
		public DerivedAttackID<EnemyAttackStats> HelBladesEnragedAttackID { get; set; } = new DerivedAttackID<EnemyAttackStats>();

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_HELA)]
		[Description("While in Hel Blades state, how many times can players hit Hela before she tries to dodge")]
		public int HelBladesHitsUntilDodge { get; set; } = 2;

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_HELA)]
		[ActorPath("FX", typeof(Paris.Engine.Effects.FX))]
		[Description("FX to play on ground to show Goddess Punishment meteor incoming impact position")]
		public string GoddessPunishmentGroundMarkerFX { get; set; }

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_HELA)]
		public DerivedAttackID<ProjectileAttackStats> GoddessPunishmentProjectileAttackID { get; set; } = new DerivedAttackID<ProjectileAttackStats>();

		/// <summary>
		/// The Max value also sets the size of the ground marker pool and the meteor projectile
		/// pool in Init, so a cast is not expected to spawn more meteors than Max.
		/// </summary>
		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_HELA)]
		public Range GoddessPunishmentMeteorsCount { get; set; } = new Range(10f, 20f); 

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_HELA)]
		public float GoddessPunishmentDuration { get; set; } = 5;

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_HELA)]
		public float GoddessPunishmentStartDelay { get; set; } = 0.8f;

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_HELA)]
		[Description("Angle at which meteors will fall, in degrees")]
		public float GoddessPunishmentAngleDegrees { get; set; } = 225;

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_HELA)]
		[Description("The time it takes before each meteor hits the ground (does not affect speed)")]
		public float GoddessPunishmentMeteorFallTime { get; set; } = 1.5f;

		/// <summary>
		/// Set by MoveAway on the authority or read from a packet on other peers, then reset to
		/// zero when the hop finishes.
		/// </summary>
		private Vector3 _moveAwayDest = Vector3.Zero;
		/// <summary>
		/// Counts down in Tick. MoveAway, and any walk or fly across the attack-area centre, set it
		/// back to JumpAwayCooldown, and a jump away is only tried while it is at or below zero.
		/// </summary>
		private float _jumpAwayTimer;
		/// <summary>
		/// Blades spawned for Hel Blades that are still orbiting and not yet fired. While this list
		/// is non-empty, a hurt, hop or grab returns to the HelBlades state instead of idling.
		/// </summary>
		private List<SpinAndShootProjectile> _spinningProjectiles = new List<SpinAndShootProjectile>();
		/// <summary>
		/// Spike shots from the current Underworld Spikes attack. Their displacement stays off
		/// until each one reaches its active animation.
		/// </summary>
		private List<ShotProjectile> _underworldProjectiles = new List<ShotProjectile>();
		/// <summary>
		/// In Hel Blades this measures how long the blades have blinked before one may be fired.
		/// While spike projectiles exist, Tick also advances it.
		/// </summary>
		private float _attackTimer;
		private bool _isSpinning;
		private bool _helBladesBlinking;
		private bool _reachedAttackPosition;
		/// <summary>
		/// Sign taken from HorizontalValue when blinking starts; it mirrors each blade's
		/// SpinRadiusX so the firing point lies on the side Hela faces.
		/// </summary>
		private float _helBladesDirection;
		/// <summary>
		/// Offset between Hela's position and the first Hel Blades spawn position. It is computed
		/// once, until Reset clears it, and is replicated so remote peers share the same anchor;
		/// only its Y is used as the firing height.
		/// </summary>
		private Vector2? _helBladesAnchorOffset;
		private float _goddessPunishmentSpawnInterval;
		private int _goddessPunishmentMeteorsToSpawn;
		private int _goddessPunishmentMeteorsSpawned;
		/// <summary>
		/// Landing spots already used in the current Goddess Punishment cast; cleared at the start
		/// of each cast.
		/// </summary>
		private List<Vector2> _existingMeteorSpawnPositions = new List<Vector2>();
		/// <summary>
		/// The three replicate flags are set on the authority and cleared by WritePacketInternal
		/// after they are written; while any is set, ShouldUpdateNetwork stays true.
		/// </summary>
		private bool _replicateAnchorPosition;
		private bool _replicateMoveAway;
		private bool _replicateHelBladesTarget;

		/// <summary>
		/// Cast to byte for the FSM: GoddessPunishment is 34, HelBlades 35 and UnderworldSpikes 36,
		/// while Count and Custom both equal 37.
		/// </summary>
		protected enum HelaState
		{
			GoddessPunishment = 34,
			HelBlades,
			UnderworldSpikes,
			Count,
			Custom = Count
		}

		/// <summary>
		/// Attack-state values 9 to 11, which GetStateByEnemyAttackState turns into the matching
		/// HelaState value.
		/// </summary>
		protected enum HelaAttackState
		{
			HelBlades = 9,
			UndergroundSpikes,
			GoddessPunishment
		}

		public override bool ShouldUpdateNetwork => base.ShouldUpdateNetwork || _replicateAnchorPosition || _replicateMoveAway || _replicateHelBladesTarget;

		/// <summary>
		/// Grudge at the end of a hurt is only allowed once no blades are orbiting, so an
		/// unfinished Hel Blades attack can be resumed instead.
		/// </summary>
		protected override bool CanGrudgeOnHurtEnd => _spinningProjectiles.Count == 0;

		/// <summary>
		/// While the JumpUp animation plays (flying away), movement speed is multiplied by
		/// FlyAwayMovementSpeedFactor; with the default of 2, a base factor of 1 becomes 2.
		/// </summary>
		public override float CurrentMovementSpeedFactor => base.CurrentMovementSpeedFactor * (Animator.CurrentAnimationID == JumpUpAnim.GetAnimID() ? FlyAwayMovementSpeedFactor : 1);

		/// <summary>
		/// During Hel Blades, Hela can be grabbed only after the blades start spinning, not while
		/// they are still spawning.
		/// </summary>
		public override bool CanCurrentlyBeGrabbed => base.CanCurrentlyBeGrabbed && (!_fsm.IsInState((byte)HelaState.HelBlades) || _isSpinning);

		/// <summary>
		/// Facing is frozen while hopping, while moving to an attack's start spot, and while flying
		/// during Hel Blades, so the facing set when the movement started is kept.
		/// </summary>
		protected override bool CanFaceTarget => base.CanFaceTarget
			&& !_fsm.IsInState((byte)States.Hop)
			&& !_fsm.IsInState((byte)States.MoveToStartAction)
			&& (!_fsm.IsInState((byte)HelaState.HelBlades) || Animator.CurrentAnimationID != JumpUpAnim.GetAnimID());

		/// <summary>
		/// Registered after the base states, in the same order as the HelaState values.
		/// </summary>
		protected override void AddStates()
		{
			base.AddStates();
			_fsm.AddState(new State(StateGoddessPunishment));
			_fsm.AddState(new State(StateHelBlades));
			_fsm.AddState(new State(StateUnderworldSpikes));
		}

		/// <summary>
		/// Example: attack state 10 (UndergroundSpikes) becomes byte 36, the UnderworldSpikes FSM
		/// state. Any value outside 9 to 11 is passed to the base mapping.
		/// </summary>
		protected override byte GetStateByEnemyAttackState(byte state)
		{
			switch ((HelaAttackState)state)
			{
				case HelaAttackState.HelBlades:
					return (byte)HelaState.HelBlades;
				case HelaAttackState.UndergroundSpikes:
					return (byte)HelaState.UnderworldSpikes;
				case HelaAttackState.GoddessPunishment:
					return (byte)HelaState.GoddessPunishment;
				default:
					return base.GetStateByEnemyAttackState(state);
			}
		}

		/// <summary>
		/// Outside the editor, pre-fills pools for the meteor ground marker and the meteor
		/// projectile, each sized to the maximum meteor count.
		/// </summary>
		public override void Init()
		{
			base.Init();

			if (!GameContextManager.Singleton.EditorMode)
			{
				GameObjectPoolManager.Singleton.AddPool(GoddessPunishmentGroundMarkerFX, (int)GoddessPunishmentMeteorsCount.Max, true);
				GameObjectPoolManager.Singleton.AddPool(GoddessPunishmentProjectileAttackID.GetAttack().ProjectilePath, (int)GoddessPunishmentMeteorsCount.Max, true);
			}
		}

		/// <summary>
		/// Clears the attack lists and flags before base.Reset runs, so no projectile from an
		/// earlier life can pull the boss back into an attack state.
		/// </summary>
		public override void Reset()
		{
			_attackTimer = 0;
			_isSpinning = false;
			_helBladesBlinking = false;
			_reachedAttackPosition = false;
			_spinningProjectiles.Clear();
			_helBladesAnchorOffset = null;
			_replicateAnchorPosition = false;
			_replicateMoveAway = false;
			_replicateHelBladesTarget = false;
			_goddessPunishmentMeteorsSpawned = 0;
			_underworldProjectiles.Clear();
			
			base.Reset();
		}

		protected override bool IsStateAttackState(EnemyState state)
		{
			if (state == (EnemyState)HelaState.HelBlades || state == (EnemyState)HelaState.UnderworldSpikes || state == (EnemyState)HelaState.GoddessPunishment)
				return true;

			return base.IsStateAttackState(state);
		}

		public override List<string> GetAttackStateNames()
		{
			List<string> attackNames = base.GetAttackStateNames();

			GetAttackStateNamesAddStates(attackNames, typeof(HelaAttackState));

			return attackNames;
		}

		/// <summary>
		/// When selected in the editor, draws one green horizontal line across the playfield for
		/// each spike lane, labelled with its one-based index and Y value.
		/// </summary>
		public override void RenderEditor()
		{
			base.RenderEditor();

			if (Selected && Scene != null)
			{
				for (int i = 0; i < UnderworldSpikesLanesY.Count; i++)
				{
					float yPos = UnderworldSpikesLanesY[i];
					Vector2 playfieldSize = Scene.PlayfieldSize;
					Renderer.Singleton.DrawLine(new Vector2(0, yPos), new Vector2(playfieldSize.X, yPos), Color.Green);
					Renderer.Singleton.DrawText(0, new Vector2(Position.X, yPos), $"Spike #{i + 1}: {yPos}", Color.White, Color.Black, Color.Transparent);
				}
			}
		}

		/// <summary>
		/// Advances the jump-away cooldown, drives the spike attack's phase change, and prunes
		/// blades that have ended.
		/// </summary>
		public override void Tick(float deltaTime)
		{
			base.Tick(deltaTime);

			if (_jumpAwayTimer > 0)
				_jumpAwayTimer -= deltaTime;

			// Each spike's movement is switched on as soon as that spike plays its active
			// animation. Only when every spike has reached it does the attack move to Outro; the
			// list is then emptied, so a later hurt returns to Idle rather than to
			// UnderworldSpikes.
			if (_underworldProjectiles.Count > 0)
			{
				_attackTimer += deltaTime;

				if (CurrentAttackPhase != AttackPhase.Outro)
				{
					bool canChangePhase = true;

					foreach (ShotProjectile underworldProjectile in _underworldProjectiles)
					{
						if (underworldProjectile.Animator.CurrentAnimationName == underworldProjectile.ActiveAnimation.ID)
						{ 
							underworldProjectile.BodyComponent.Displacement.Enabled = true;
							continue;
						}

						canChangePhase = false;
					}

					if (canChangePhase)
					{
						CurrentAttackPhase = AttackPhase.Outro;
						_underworldProjectiles.Clear();

						_stateToReturnToOnHurtEnd = (byte)States.Idle;
					}
				}
			}

			if (_spinningProjectiles.Count > 0)
			{
				// Walks backwards so RemoveAt does not skip the entry that shifts into the removed
				// slot.
				for (int i = _spinningProjectiles.Count - 1; i >= 0; i--)
				{
					if (_spinningProjectiles[i] == null || !_spinningProjectiles[i].Active || _spinningProjectiles[i].IsDead)
						_spinningProjectiles.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// After any attack ends, the authority hops away when the closest target is inside
		/// JumpAwayRange and the cooldown has run out. The empty list passed in filters nothing
		/// out.
		/// </summary>
		protected override void FinishAttack()
		{
			base.FinishAttack();

			FindClosestTarget(ParisMath.ToVector2(Position), new List<byte>(), out float distance);

			if (HasAuthority && distance < JumpAwayRange && _jumpAwayTimer <= 0)
				MoveAway();
		}

		/// <summary>
		/// Before the base picks the return state, a live attack takes priority: orbiting blades
		/// return to HelBlades, otherwise live spikes return to UnderworldSpikes.
		/// </summary>
		protected override void FinishHurt()
		{
			CanBeHurt = true;

			if (_spinningProjectiles.Count > 0)
				_stateToReturnToOnHurtEnd = (byte)HelaState.HelBlades;
			else if (_underworldProjectiles.Count > 0)
				_stateToReturnToOnHurtEnd = (byte)HelaState.UnderworldSpikes;

			base.FinishHurt();
		}

		/// <summary>
		/// Both projectiles spawned here and projectiles received from the network go through
		/// InitializeProjectile, so the tracking lists match on every peer.
		/// </summary>
		protected override Projectile ShootProjectileAttack(ProjectileSpawnInfo projectileSpawnInfo, Vector3 spawnPosition, Vector3 spawnDirection)
		{
			Projectile projectile = base.ShootProjectileAttack(projectileSpawnInfo, spawnPosition, spawnDirection);

			return InitializeProjectile(projectile);
		}

		protected override void OnProjectileSpawnedFromNetwork(Projectile projectile)
		{
			base.OnProjectileSpawnedFromNetwork(projectile);
			InitializeProjectile(projectile);
		}

		/// <summary>
		/// Returns the projectile, or null if it was despawned. During the Underworld Spikes
		/// attack, a shot projectile is tracked and frozen until its active animation plays. During
		/// any other attack, blades are spaced evenly around the circle: with 4 projectile steps,
		/// blades get start angles 0, 90, 180 and 270 degrees. A blade arriving once the list
		/// already holds one blade per step is despawned.
		/// </summary>
		private Projectile InitializeProjectile(Projectile proj)
		{
			if (CurrentAttack != null && UnderworldSpikesAttackID != null && CurrentAttack.ID == UnderworldSpikesAttackID.ID && proj is ShotProjectile shotProjectile)
			{
				_underworldProjectiles.Add(shotProjectile);
				proj.BodyComponent.Displacement.Enabled = false;
			}
			else if (CurrentAttack != null)
			{
				if (proj is SpinAndShootProjectile spinProjectile)
				{
					if (_spinningProjectiles.Count == CurrentAttack?.ProjectileAttackSteps.Count)
					{
						proj.Despawn();
						return null;
					}

					float spinAngle = (360f / CurrentAttack.ProjectileAttackSteps.Count) * _spinningProjectiles.Count;
					
					spinProjectile.SetSpinStartAngle(spinAngle);
					_spinningProjectiles.Add(spinProjectile);
				}
			}

			return proj;
		}

		/// <summary>
		/// For Underworld Spikes, the spawn point replaces the base result. X is the right screen
		/// edge when flipped and the left edge otherwise, Y is the lane for the current shot index,
		/// and Z uses the flight height when the target is flying or the ground height otherwise.
		/// </summary>
		public override Vector3 GetProjectileSpawnPosition(ProjectileSpawnInfo projectileSpawnInfo)
		{
			Vector3 spawnPosition = base.GetProjectileSpawnPosition(projectileSpawnInfo);

			if (CurrentAttack.ID == UnderworldSpikesAttackID?.ID)
			{
				Assert.Throw(AttackShotIndex < UnderworldSpikesLanesY.Count, "More Underworld Spike shots than there are available throw positions");
				GameCamera2d currentCam = Scene.CurrentCamera;
				Assert.Throw(currentCam != null, "No cam found for projectiles position.");

				if (currentCam != null && AttackShotIndex < UnderworldSpikesLanesY.Count)
				{
					Rectangle cameraZone = currentCam.GetScreenZone();

					return new Vector3(HorizontalFlipped ? cameraZone.Right : cameraZone.Left, UnderworldSpikesLanesY[AttackShotIndex], Target != null && Target.IsFlying ? UnderworldSpikesFlightHeight : UnderworldSpikesGroundHeight);
				}
			}
			else if (!_helBladesAnchorOffset.HasValue && (CurrentAttack.ID == HelBladesAttackID?.ID || CurrentAttack.ID == HelBladesEnragedAttackID?.ID))
			{
				_helBladesAnchorOffset = new Vector2(Position.X - spawnPosition.X, Position.Y - spawnPosition.Y);
				_replicateAnchorPosition = true;
			}

			return spawnPosition;
		}

		protected override void AddMessageLinks()
		{
			base.AddMessageLinks();
			LinkMessage((int)Message.HelaHelBladeShoot);
		}

		/// <summary>
		/// Hel Blades firing goes through this message on the peer that receives it. The Y of the
		/// offset carried in the message is the anchor Y used as the firing height.
		/// </summary>
		public override void ProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
		{
			base.ProcessMessage(sender, messageType, param);

			if (messageType == (int)Message.HelaHelBladeShoot)
			{
				SpinProjectileShootMessageExtraInfo msgInfo = (SpinProjectileShootMessageExtraInfo)param;
				
				if (msgInfo.Projectile is SpinAndShootProjectile helBlade)
					ShootHelBlade(helBlade, msgInfo.Offset.Y);
			}
		}

		/// <summary>
		/// Packet layout: anchor flag and optional Vector2, move-away flag and optional Vector3,
		/// Hel Blades target flag and optional facing bool, then the base data. ReadPacketInternal
		/// must read in this same order. Each flag is cleared after it is written, so each value is
		/// sent once.
		/// </summary>
		protected override void WritePacketInternal(BinaryWriter packetWriter, bool forGameSync)
		{
			bool shouldWriteAnchorPosition = _replicateAnchorPosition && _helBladesAnchorOffset.HasValue;
			packetWriter.Write(shouldWriteAnchorPosition);

			if (shouldWriteAnchorPosition)
				NetworkHelper.Write(packetWriter, _helBladesAnchorOffset.Value);

			_replicateAnchorPosition = false;

			packetWriter.Write(_replicateMoveAway);

			if (_replicateMoveAway)
				NetworkHelper.Write(packetWriter, _moveAwayDest);

			_replicateMoveAway = false;

			packetWriter.Write(_replicateHelBladesTarget);

			if (_replicateHelBladesTarget)
			{
				// The opposite-side test is done here on the authority, where the seek destination
				// is known, and only its bool result is sent.
				Vector2? dest = _movementComponent.SeekDestination;
				bool shouldOrientFaceTransition = dest.HasValue && IsDestinationOnOppoisiteScreenSide(dest.Value.X) && !_fsm.IsInState((byte)EnemyState.Roaming);
				packetWriter.Write(shouldOrientFaceTransition);
			}

			_replicateHelBladesTarget = false;

			base.WritePacketInternal(packetWriter, forGameSync);
		}

		/// <summary>
		/// Reads the fields in the order WritePacketInternal wrote them.
		/// </summary>
		protected override void ReadPacketInternal(BinaryReader packetReader, bool forGameSync)
		{
			bool shouldReadAnchorPosition = packetReader.ReadBoolean();

			if (shouldReadAnchorPosition)
				_helBladesAnchorOffset = NetworkHelper.ReadVector2(packetReader);

			bool shouldReadMoveAway = packetReader.ReadBoolean();

			if (shouldReadMoveAway)
			{
				_moveAwayDest = NetworkHelper.ReadVector3(packetReader);
				Face(_moveAwayDest);
				CanBeHurt = true;
			}

			bool shouldReadHelBladesTarget = packetReader.ReadBoolean();
			
			if (shouldReadHelBladesTarget)
			{
				bool shouldOrientFaceTransition = packetReader.ReadBoolean();
				// Calls base.StartWalking rather than this class's override, so the opposite-side
				// decision comes from the authority's bool instead of local seek data; flying then
				// faces the attack-area centre.
				base.StartWalking();

				if (shouldOrientFaceTransition)
				{
					if (Animator.CurrentAnimation.Name != JumpUpAnim.ID)
						PlayAnimation(JumpUpAnim.ID);

					Face(AttackPositionCenter);

					_jumpAwayTimer = JumpAwayCooldown;
				}
			}

			base.ReadPacketInternal(packetReader, forGameSync);
		}

		/// <summary>
		/// Picks a spot inside the attack area on the side away from the target. offsetX is a
		/// quarter of the top edge's width. Example: TopLeft.X 100 and TopRight.X 500 give an
		/// offsetX of 100; with the centre at 300 and the target at X 400, Hel Blades goes to X
		/// 200. With no target, returns the centre.
		/// </summary>
		protected Vector2 GetMovePosition(bool aimTargetY = false)
		{
			if (Target == null)
				return AttackPositionCenter;

			Vector2 destination = new Vector2();
			float offsetX = (AttackPositionTopRight.X - AttackPositionTopLeft.X) / 4;

			if (CurrentAttack != null && (CurrentAttack.ID == HelBladesAttackID.ID || CurrentAttack.ID == HelBladesEnragedAttackID.ID))
			{
				bool stayOnRightSide = Target.Position.X > AttackPositionCenter.X;
				destination.X = stayOnRightSide ? AttackPositionTopLeft.X + offsetX : AttackPositionTopRight.X - offsetX;
				
				// With aimTargetY, the target's Y is clamped to the chosen column's top and bottom
				// edges; otherwise a random Y in that column is used.
				if (aimTargetY)
					destination.Y = MathHelper.Clamp(Target.Position.Y, stayOnRightSide ? AttackPositionTopLeft.Y : AttackPositionTopRight.Y, stayOnRightSide ? AttackPositionBottomLeft.Y : AttackPositionBottomRight.Y);
				else
					destination.Y = stayOnRightSide ? ParisMath.GetRandom(AttackPositionTopLeft.Y, AttackPositionBottomLeft.Y) : ParisMath.GetRandom(AttackPositionTopRight.Y, AttackPositionBottomRight.Y);
			}
			else
			{
				// For other attacks, a random point in the right quarter strip when the target is
				// left of the centre, or in the left quarter strip (measured on the bottom edge)
				// when it is at or right of the centre.
				if (Target.Position.X < AttackPositionCenter.X)
					destination = ParisMath.GetRandom(ParisMath.WithX(AttackPositionTopRight, AttackPositionTopRight.X - offsetX), AttackPositionBottomRight);
				else
				{
					float range = (AttackPositionBottomRight.X - AttackPositionBottomLeft.X) / 4;
					Vector2 left = ParisMath.WithX(AttackPositionBottomLeft, AttackPositionBottomLeft.X + range);

					destination = ParisMath.GetRandom(AttackPositionTopLeft, left);
				}
			}

			return destination;
		}

		protected override Vector2? GetMoveToStartActionDestination(byte state)
		{
			Vector2 destination;

			// Goddess Punishment is always cast from the centre of the attack area; other attacks
			// use a spot on the side away from the target.
			if(state == (byte)HelaState.GoddessPunishment)
				destination = AttackPositionCenter;
			else 
				destination = GetMovePosition();

			return destination;
		}

		/// <summary>
		/// Tries up to 5 random spots and takes the first where the moved collision rect hits no
		/// playfield tiles and is still on screen. On failure it returns false without hopping, and
		/// _moveAwayDest keeps the last rejected spot.
		/// </summary>
		private bool MoveAway()
		{
			const int posTryMaxCount = 5;

			for (int i = 0; i < posTryMaxCount; i++)
			{
				_moveAwayDest = ParisMath.WithZ(ParisMath.ToVector3(GetMovePosition()), Position.Z);

				if (!Scene.CollisionManager.IsRectCollidingWithPlayfield(ParisMath.OffsetExt(BodyComponent.CollisionRect, _moveAwayDest), PlayfieldFlag.FLAG_TILES_ALL | PlayfieldFlag.FLAG_NO_COLLISION, false, true) && Scene.IsVisibleOnScreen(ParisMath.OffsetExt(BodyComponent.CollisionRect, _moveAwayDest)))
				{
					Face(_moveAwayDest);
					StartHop(_moveAwayDest, false);
					_jumpAwayTimer = JumpAwayCooldown;
					CanBeHurt = true;
					_replicateMoveAway = true;

					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Replaces the base behaviour: the only action here is turning to face the target.
		/// </summary>
		protected override void StopHop()
		{
			TurnToFace(Target);
		}

		/// <summary>
		/// A hop taken while blades are orbiting goes straight back into HelBlades rather than into
		/// the base post-hop state.
		/// </summary>
		protected override void FinishHop()
		{
			if (_spinningProjectiles.Count > 0)
				_fsm.ChangeState((byte)HelaState.HelBlades);
			else
				base.FinishHop();

			_moveAwayDest = Vector3.Zero;
		}

		/// <summary>
		/// When the destination lies across the attack-area centre and the boss is not roaming, she
		/// flies: the JumpUp animation raises speed through CurrentMovementSpeedFactor, and the
		/// jump-away cooldown restarts.
		/// </summary>
		public override void StartWalking()
		{
			base.StartWalking();

			Vector2? seekDestination = _movementComponent.SeekDestination;

			if (!seekDestination.HasValue)
				return;

			if (IsDestinationOnOppoisiteScreenSide(seekDestination.Value.X) && !_fsm.IsInState((byte)EnemyState.Roaming))
			{
				if (Animator.CurrentAnimation.Name != JumpUpAnim.ID)
					PlayAnimation(JumpUpAnim.ID);

				Face(seekDestination.Value);
				_jumpAwayTimer = JumpAwayCooldown;
			}
		}

		/// <summary>
		/// Strict comparisons, so standing exactly on the centre X never counts. Example: with the
		/// centre at 300, Hela at 250 and a destination at 350 returns true.
		/// </summary>
		private bool IsDestinationOnOppoisiteScreenSide(float destinationX)
		{
			return (destinationX > AttackPositionCenter.X && Position.X < AttackPositionCenter.X) || (destinationX < AttackPositionCenter.X && Position.X > AttackPositionCenter.X);
		}

		/// <summary>
		/// Walking is not restarted while JumpUp or Land play, so the flying and landing animations
		/// are not cut off. The animation runs at full rate at top speed and half rate below it,
		/// both scaled by the speed factor.
		/// </summary>
		public override void WalkInDirection(Vector2 dir, float speedMax, float acceleration, bool flipToMovement = true)
		{
			MoveInDirection(dir, speedMax, acceleration, flipToMovement);

			if (Animator.CurrentAnimationName != WalkAnimName && Animator.CurrentAnimationName != JumpUpAnim.ID && Animator.CurrentAnimationName != LandAnim.ID)
				StartWalking();

			if (BodyComponent.Displacement.Speed.LengthSquared() >= speedMax * speedMax)
				AnimationSpeed = 1 * CurrentMovementSpeedFactor;
			else AnimationSpeed = 0.5f * CurrentMovementSpeedFactor;
		}

		private void StartHelBladesSpin()
		{
			_isSpinning = true;
			_attackTimer = 0;

			foreach (SpinAndShootProjectile helBlade in _spinningProjectiles)
				helBlade.StartSpin();
		}

		/// <summary>
		/// For each blade, the firing point is Hela's position plus the blade's SpinRadiusX times
		/// _helBladesDirection in X, the anchor Y in Y and the blade's own Z in Z. It chooses the
		/// blade nearest its point and reports ready when that distance is under readyDistance.
		/// Example: Hela at X 200, radius 40, direction 1 gives a point at X 240.
		/// </summary>
		private bool TryFindReadyHelBlade(Vector2 anchorPosition, float readyDistance, out SpinAndShootProjectile closestProjectile)
		{
			if (_spinningProjectiles.Count == 0)
			{
				closestProjectile = null;
				return false;
			}

			closestProjectile = _spinningProjectiles[0];
			Vector3 helBladesTargetOffset = Position + new Vector3(closestProjectile.SpinRadiusX * _helBladesDirection, anchorPosition.Y, closestProjectile.Position.Z);
			float distanceToPosition = Vector3.Distance(closestProjectile.Position, helBladesTargetOffset);

			for (int i = 1; i < _spinningProjectiles.Count; i++)
			{
				helBladesTargetOffset = Position + new Vector3(_spinningProjectiles[i].SpinRadiusX * _helBladesDirection, anchorPosition.Y, _spinningProjectiles[i].Position.Z);
				float dist = Vector3.Distance(_spinningProjectiles[i].Position, helBladesTargetOffset);

				if (dist < distanceToPosition)
				{
					closestProjectile = _spinningProjectiles[i];
					distanceToPosition = dist;
				}
			}

			return distanceToPosition < readyDistance;
		}

		/// <summary>
		/// Stops every blade blinking, snaps the chosen one to its firing point at the given height
		/// and fires it in the facing direction. Clearing the reached and blink flags and setting
		/// _localTimer to HelBladesMoveDelay makes the state wait, then pick a new position for the
		/// next blade.
		/// </summary>
		private void ShootHelBlade(SpinAndShootProjectile helBlade, float height)
		{
			foreach (SpinAndShootProjectile projectile in _spinningProjectiles)
				projectile.ToggleBlink(false);
			
			helBlade.Position = Position + new Vector3(helBlade.SpinRadiusX * _helBladesDirection, height, helBlade.Position.Z);
			helBlade.Shoot(IsFacingRight);
			_spinningProjectiles.Remove(helBlade);

			_helBladesBlinking = false;
			_reachedAttackPosition = false;
			_attackTimer = 0;
			_localTimer = HelBladesMoveDelay;
		}

		/// <summary>
		/// Drops the destination if the collision rect there would hit the playfield or leave the
		/// screen. On arrival it lands from flight if needed, faces the target, stops, and marks
		/// the attack position as reached.
		/// </summary>
		private void FollowHelBladesTarget()
		{
			if (_movementComponent.SeekDestination.HasValue)
			{
				Vector2 destination = _movementComponent.SeekDestination.Value;

				if (!Scene.CollisionManager.IsRectCollidingWithPlayfield(ParisMath.OffsetExt(BodyComponent.CollisionRect, destination), PlayfieldFlag.FLAG_TILES_ALL | PlayfieldFlag.FLAG_NO_COLLISION, false, true) && Scene.IsVisibleOnScreen(ParisMath.OffsetExt(BodyComponent.CollisionRect, destination)))
				{
					if (_movementComponent.HasReachedSeekDestination)
					{
						if (Animator.CurrentAnimationID == JumpUpAnim.GetAnimID())
							PlayAnimation(LandAnim.ID);
						else if (Animator.CurrentAnimation.Name != IdleAnim.ID)
							PlayAnimation(IdleAnim.ID);

						TurnToFace(Target);
						BodyComponent.Displacement.ResetSpeed();

						_reachedAttackPosition = true;
						SetSeekDestination(null, true);
						StartIdleMovement();
					}
					else
					{
						Vector2 direction = ParisMath.NormalizedOrZero(destination - Position2D);
						SeekInDirection(direction);
					}
				}
				else SetSeekDestination(null, true);
			}
		}

		/// <summary>
		/// Only the authority picks the spot, aimed at the target's Y; other peers get it through
		/// the replicated Hel Blades target flag.
		/// </summary>
		private void SetHelBladesTarget()
		{
			if (HasAuthority)
			{
				SetSeekDestination(GetMovePosition(true), true);
				StartWalking();
				_replicateHelBladesTarget = true;
			}
		}

		/// <summary>
		/// deltaZ is 0.5 * acceleration.Z * fallTime squared. Example: an acceleration.Z of 100 and
		/// the default 1.5 s give 0.5 * 100 * 2.25 = 112.5 as the spawn height.
		/// </summary>
		private void ShootGoddessPunishmentProjectile()
		{
			const int MAX_DEST_POS_TRIES = 32;

			ProjectileAttackStats projAttack = (ProjectileAttackStats)AttackList.Singleton.GetAttack(GoddessPunishmentProjectileAttackID);
			float deltaZ = projAttack.Acceleration.Z * GoddessPunishmentMeteorFallTime * GoddessPunishmentMeteorFallTime * 0.5f;

			Vector2 destPos = default;

			// Up to 32 random spots in the attack area are tried, rejecting any within 64 units of
			// an earlier one. If all 32 fail, the last candidate is used anyway.
			for (int i = 0; i < MAX_DEST_POS_TRIES; i++)
			{
				destPos = ParisMath.GetRandom(AttackPositionTopLeft, AttackPositionBottomRight);

				bool isSpawnPositionValid = true;

				foreach (Vector2 existingRadius in _existingMeteorSpawnPositions)
				{
					if (Vector2.DistanceSquared(existingRadius, destPos) < METEOR_DIST_TOO_CLOSE_SQR)
					{
						isSpawnPositionValid = false;
						break;
					}
				}

				if (isSpawnPositionValid)
					break;
			}

			_existingMeteorSpawnPositions.Add(destPos);

			// The fall direction comes from GoddessPunishmentAngleDegrees and is mirrored when on
			// the right side. The spawn X is moved back 115 units along that direction, so the
			// meteor travels toward destPos, where the ground marker appears at the playfield's
			// height.
			Vector3 dir = ParisMath.InvertFacing(ParisMath.Vector3FromAngle(ParisMath.DegreeToRadian(GoddessPunishmentAngleDegrees)), OnRightSide);

			Projectile.Spawn(this, projAttack, ParisMath.WithZ(ParisMath.ToVector3(ParisMath.WithX(destPos, destPos.X - dir.X * 115)), deltaZ), ParisMath.WithZ(ParisMath.WithX(Vector3.Zero, dir.X), dir.Y));
			GameObjectPoolManager.Singleton.SpawnObject(GoddessPunishmentGroundMarkerFX, ParisMath.WithZ(ParisMath.ToVector3(destPos), Scene2d.Active.Playfield.GetHeightAtPos(destPos).Height));
		}

		/// <summary>
		/// Handles the end of a flight to the start spot. On arrival, or when blocked by the camera
		/// edge, the authority snaps to the seek destination and stops. A remote peer keeps only
		/// the Z parts of speed, max speed and acceleration, and drops its destination. Both then
		/// land, and once the Land animation finishes the authority enters the queued state.
		/// </summary>
		public override void StateMoveToStartAction(StateStep stateStep, float deltaTime)
		{
			if (Animator.CurrentAnimationID == JumpUpAnim.GetAnimID() || Animator.CurrentAnimationID == LandAnim.GetAnimID())
			{
				if (stateStep == StateStep.CONTINUE)
				{
					if (_movementComponent.HasReachedSeekDestination || BodyComponent.CameraCollision != Vector3.Zero)
					{
						if (Animator.CurrentAnimationID != LandAnim.GetAnimID())
						{
							if (HasAuthority)
							{
								BodyComponent.Displacement.ResetSpeed();
								Position = new Vector3(_movementComponent.SeekDestination.Value, Position.Z);
							}
							else
							{
								BodyComponent.Displacement.Speed *= Vector3.UnitZ;
								BodyComponent.Displacement.MaxSpeed *= Vector3.UnitZ;
								BodyComponent.Displacement.Acceleration *= Vector3.UnitZ;
							
								SetSeekDestination(null, true);
							}

							TurnToFace(Target);
							PlayAnimation(LandAnim.ID);
						}

						if (Animator.Finished && HasAuthority)
						{
							_fsm.ChangeState(_moveToStartActionNextState);

							return;
						}
					}
				}
			}

			base.StateMoveToStartAction(stateStep, deltaTime);
		}

		/// <summary>
		/// Remote peers only run the base idle logic. On the authority, being cornered while the
		/// cooldown is done triggers MoveAway and skips attack selection for that frame, even if no
		/// spot was found.
		/// </summary>
		protected override void StateIdle(StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
				case StateStep.CONTINUE:
					_distanceCheckTimer += deltaTime;
					
					if (!HasAuthority)
					{
						base.StateIdle(stateStep, deltaTime);
						break;
					}

					if (_selectNextAttackCheckTimer > 0 && CheckCornered() && _jumpAwayTimer <= 0)
					{
						MoveAway();
						return;
					}

					TrySelectNextAttack();

					if (TryStartAttack())
						SelectAttackState();
					else
						base.StateIdle(stateStep, deltaTime);

					break;
				default:
					base.StateIdle(stateStep, deltaTime);
					break;
			}
		}

		/// <summary>
		/// On BEGIN, a destination is chosen only when a target is inside JumpAwayRange; otherwise
		/// none is set, and CONTINUE drops the authority back to Idle. A blocked or off-screen
		/// destination leaves the boss in place for that frame.
		/// </summary>
		protected override void StateSeeking(StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
				case StateStep.BEGIN:
					if (!HasAuthority)
						break;

					FindClosestTarget(ParisMath.ToVector2(Position), new List<byte>(), out float distance);

					if (distance < JumpAwayRange)
					{
						_movementComponent.SetSeekDestination(GetMovePosition(), true);
						StartWalking();
					}
					else _movementComponent.SetSeekDestination(null, true);

					break;
				case StateStep.CONTINUE:
					if (_movementComponent.HasSeekDestination)
					{
						Vector2 destination = _movementComponent.SeekDestination.Value;

						if (!Scene.CollisionManager.IsRectCollidingWithPlayfield(ParisMath.OffsetExt(BodyComponent.CollisionRect, destination), PlayfieldFlag.FLAG_TILES_ALL | PlayfieldFlag.FLAG_NO_COLLISION, false, true) && Scene.IsVisibleOnScreen(ParisMath.OffsetExt(BodyComponent.CollisionRect, destination)))
						{
							if (!_movementComponent.SeekDestination.HasValue || _movementComponent.HasReachedSeekDestination)
							{
								// Arrival first starts the Land animation, then switches to Idle
								// once that animation finishes.
								if (Animator.CurrentAnimationID != LandAnim.GetAnimID())
								{
									TurnToFace(Target);
									_movementComponent.SetSeekDestination(null, true);
									BodyComponent.Displacement.ResetSpeed();
									PlayAnimation(LandAnim.ID);
								}
								else if (Animator.Finished)
									_fsm.SetState((byte)States.Idle);

								break;
							}

							Vector2 direction = ParisMath.NormalizedOrZero(destination - Position2D);
							SeekInDirection(direction);
						}
					}
					else if (HasAuthority)
						_fsm.SetState((byte)States.Idle);

					break;
			}
		}

		/// <summary>
		/// After the push-away animation, a pending blade or spike attack is resumed instead of the
		/// base follow-up. _wasStateInterrupted is cleared before the switch.
		/// </summary>
		protected override void StateGrabReactionPushAway(StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
				case StateStep.BEGIN:
				case StateStep.END:
					base.StateGrabReactionPushAway(stateStep, deltaTime);
					break;
				case StateStep.CONTINUE:
					if (!Animator.Finished)
						break;

					if (_spinningProjectiles.Count > 0)
					{
						_wasStateInterrupted = false;
						_fsm.SetState((byte)HelaState.HelBlades);

						break;
					}
					else if (_underworldProjectiles.Count > 0)
					{
						_wasStateInterrupted = false;
						_fsm.SetState((byte)HelaState.UnderworldSpikes);

						break;
					}

					base.StateGrabReactionPushAway(stateStep, deltaTime);
					break;
			}
		}

		protected override void StateAttackMelee(StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
				// Attacks flagged HardStopOnStart stop movement before the base melee BEGIN runs.
				case StateStep.BEGIN:
					if (CurrentAttack != null && CurrentAttack.HardStopOnStart)
						BodyComponent.Displacement.ResetSpeed();

					break;
			}

			base.StateAttackMelee(stateStep, deltaTime);
		}

		/// <summary>
		/// Runs Hel Blades through these stages: spawn blades, spin, move beside the target, blink,
		/// fire one blade, and repeat until none remain.
		/// </summary>
		protected void StateHelBlades(StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
				case StateStep.BEGIN:
					_localTimer = 0;
					_previousMaxSpeed = Vector3.Zero;

					// An empty list means a fresh start that spawns the blades; otherwise the
					// state is being resumed after a hurt, hop or grab, so spinning resumes and
					// blinking restarts.
					if (_spinningProjectiles.Count == 0)
					{
						_isSpinning = false;

						StartAttack(CurrentAttack);
						TurnToFace(Target);
					}
					else
					{
						_isSpinning = true;
						_helBladesBlinking = false;
					}

					break;
				case StateStep.CONTINUE:
					// Spinning starts only once one blade per projectile step has spawned.
					if (!_isSpinning && CurrentAttack != null && _spinningProjectiles.Count == CurrentAttack.ProjectileAttackSteps.Count)
						StartHelBladesSpin();

					if (_isSpinning)
					{
						if (CurrentAttackPhase == AttackPhase.Intro)
						{
							if (Animator.Finished)
							{
								PlayAnimation(IdleAnim.ID);
								CurrentAttackPhase = AttackPhase.Loop;
								_localTimer = HelBladesMoveDelay;

								if (HasAuthority)
									SetSeekDestination(null, true);
								
								StartIdleMovement();
							}
						}
						else
						{
							// A remote peer waits until the replicated anchor offset has arrived
							// before running the movement and firing stages.
							if (!HasAuthority && !_helBladesAnchorOffset.HasValue)
								break;

							if (_movementComponent.HasSeekDestination)
							{
								FollowHelBladesTarget();

								// A change in max speed (for example when flight starts or ends)
								// forces a network sync so peers follow the same movement.
								if (HasAuthority && BodyComponent.Displacement.MaxSpeed != _previousMaxSpeed)
									ForceNetworkSync = true;

								_previousMaxSpeed = BodyComponent.Displacement.MaxSpeed;
							}
							else if (_reachedAttackPosition)
							{
								if (Animator.CurrentAnimationID == LandAnim.GetAnimID())
								{
									if (Animator.Finished)
										PlayAnimation(IdleAnim.ID);
								}
								else _attackTimer += deltaTime;

								if (!_helBladesBlinking)
								{
									foreach (SpinAndShootProjectile helBlade in _spinningProjectiles)
										helBlade.ToggleBlink(true);

									_helBladesDirection = HorizontalValue;
									_helBladesBlinking = true;
								}
								else if (_spinningProjectiles.Count > 0 && _attackTimer >= HelBladesBlinkTime && HasAuthority)
								{
									// Called only for its side effect of recording
									// _helBladesAnchorOffset when no spawn has set it yet; the
									// returned position is discarded.
									if (!_helBladesAnchorOffset.HasValue)
										GetProjectileSpawnPosition(GetCurrentProjectileSpawnInfo(GetProjectileAttackStep(CurrentAttack, AttackShotIndex).ProjectileAttack));

									Vector2 anchorPosition = _helBladesAnchorOffset.HasValue ? _helBladesAnchorOffset.Value : Position2D;

									if (TryFindReadyHelBlade(anchorPosition, 50f, out SpinAndShootProjectile helBlade))
										SendMessage(this, (int)Message.HelaHelBladeShoot, new SpinProjectileShootMessageExtraInfo(helBlade, anchorPosition));

									SetSeekDestination(null, true);
								}
							}
							else
							{
								// Between shots, waits out HelBladesMoveDelay, then picks a new
								// position beside the target.
								_localTimer -= deltaTime;

								if (_localTimer <= 0)
									SetHelBladesTarget();

								TurnToFace(Target);
							}
						}

						// Once every blade has been fired, the attack ends and the boss returns to
						// Idle, unless FinishAttack or StopAttack has already changed state.
						if (_spinningProjectiles.Count == 0)
						{
							SetSeekDestination(null, true);

							FinishAttack();
							StopAttack(IsStateAttackState((EnemyState)_fsm.NextState));

							if (!_fsm.HasChanged)
							{
								_stateToReturnToOnHurtEnd = (byte)States.Idle;
								_fsm.ChangeState((byte)States.Idle);
							}
						}
					}

					break;
			}
		}

		protected void StateUnderworldSpikes(StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
				case StateStep.BEGIN:
					// Resuming with live spikes skips the attack start, so no second volley is
					// fired.
					if (_underworldProjectiles.Count != 0)
						break;

					Face(Target);

					StartAttack(CurrentAttack);
					_attackTimer = 0;
					_wasStateInterrupted = true;

					break;
				case StateStep.CONTINUE:
					for (int i = _underworldProjectiles.Count - 1; i >= 0; i--)
					{
						if (_underworldProjectiles[i] == null || !_underworldProjectiles[i].Active)
							_underworldProjectiles.RemoveAt(i);
					}

					if (Animator.Finished)
						PlayAnimation(IdleAnim.ID);

					// Tick sets Outro once every spike is active; phase None means the attack
					// ended some other way, so the boss returns to Idle.
					if (CurrentAttackPhase == AttackPhase.Outro)
					{
						_wasStateInterrupted = false;
						FinishAttack();
					}
					else if (CurrentAttackPhase == AttackPhase.None && !_fsm.HasChanged)
						_fsm.ChangeState((byte)States.Idle);

					break;
			}
		}

		/// <summary>
		/// Casts the meteor rain: an intro delay, a loop spawning meteors at even intervals, then
		/// an outro that finishes the attack once its animation ends.
		/// </summary>
		protected void StateGoddessPunishment(StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
				case StateStep.BEGIN:
					if (CurrentAttack is EnemyAttackStats enemyAttackStats)
					{
						if (enemyAttackStats.ShouldChangeTargetOnStart)
							UpdateTarget();

						if (enemyAttackStats.ShouldFaceTarget)
							Face(Target);
					}

					// Example: a duration of 5 with 10 meteors gives a 0.5 s interval. Reinforced
					// armour is also refilled to its maximum at the start of each cast.
					_goddessPunishmentMeteorsToSpawn = (int)GoddessPunishmentMeteorsCount.GetRandomInt();
					_goddessPunishmentSpawnInterval = GoddessPunishmentDuration / _goddessPunishmentMeteorsToSpawn;
					_goddessPunishmentMeteorsSpawned = 0;
					_existingMeteorSpawnPositions.Clear();
					BodyComponent.Displacement.ResetSpeed();
					HealReinforcedArmor(ReinforcedArmorMaxHP - ReinforcedArmorHP);

					StartAttack(CurrentAttack);
					_localTimer = 0;

					break;
				case StateStep.CONTINUE:
					_localTimer += deltaTime;

					if (CurrentAttackPhase == AttackPhase.Intro)
					{
						if (Animator.Finished && Animator.CurrentAnimationName != CurrentAttack.AnimNormal.AnimLoop.ID)
							PlayAnimation(CurrentAttack.AnimNormal.AnimLoop.ID);

						if (_localTimer >= GoddessPunishmentStartDelay)
						{
							_localTimer = 0;
							CurrentAttackPhase = AttackPhase.Loop;
						}
					}

					if (CurrentAttackPhase == AttackPhase.Loop)
					{
						if (Animator.Finished)
							PlayAnimation(IdleAnim.ID);

						// The first meteor spawns at 0 s, then at 0.5, 1.0 and so on, with at most
						// one per frame. Non-authority peers advance the count without spawning,
						// so their phase timing still matches.
						if ((_localTimer / _goddessPunishmentSpawnInterval) >= _goddessPunishmentMeteorsSpawned)
						{
							if (HasAuthority)
								ShootGoddessPunishmentProjectile();

							_goddessPunishmentMeteorsSpawned++;
						}

						if (_goddessPunishmentMeteorsSpawned >= _goddessPunishmentMeteorsToSpawn)
						{
							_localTimer = 0;
							CurrentAttackPhase = AttackPhase.Outro;
						}
					}

					if (CurrentAttackPhase == AttackPhase.Outro && Animator.Finished)
					{
						_wasStateInterrupted = false;
						FinishAttack();
					}

					break;
				case StateStep.END:
					// Leaving the state clears the enraged-attack trigger.
					_shouldTriggerEnragedAttack = false;

					break;
			}
		}
	}
}
