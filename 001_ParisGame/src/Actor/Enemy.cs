/*
 * Supplies one part of the enemy's behaviour: choosing combat-ring slots and targets, starting and
 * ending attacks and reactions, moving and animating, starting spawn sequences, and drawing debug
 * and editor overlays. Target choice, slot choice and reaction starts run only on the instance
 * with HasAuthority, and other instances follow through the replicated target message. Attacks
 * depend on a Target, a CombatRingSlot of Attack type and, when NeedsTokenToAttack is set, a token
 * from that slot's ring. Each token is released when the attack ends or the target changes.
 * Movement helpers write straight into BodyComponent.Displacement, then pick walk, run, idle, fall
 * or landing animations from the ground and flying state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using NLog;
using Paris.Engine;
using Paris.Engine.GameObject;
using Paris.Engine.Helper;
using Paris.Engine.Menu;
using Paris.Engine.Networking;
using Paris.Game.Attacks;
using Paris.Game.Combat;
using Paris.Game.Data;
using Paris.Engine.Graphics;
using Paris.Engine.Messaging;
using Paris.Engine.Scene;
using AttackPhase = Paris.Engine.Combat.AttackPhase;
using ParisMath = Paris.Engine.Helper.ParisMath;
using Path = System.IO.Path;
using Renderer = Paris.Engine.Graphics.Renderer;
using Assert = Paris.Engine.Utilities.Assert;
using Paris.Engine.Combat;
using Microsoft.Xna.Framework.Input;

namespace Paris.Game.Actor
{
	/// <summary>
	/// An enemy is a very common game object
	/// An enemy is a combatting character
	/// </summary>
	public partial class Enemy : NonPlayerCharacter, ICameraBlockWaveObject, IFlying
	{

		/// <summary>
		/// Scans the slots for the one nearest this enemy by squared distance. A slot is skipped
		/// when it is the excluded slot or IsSlotValid rejects it. When checkIfBlocked is true, a
		/// slot is also skipped if it is blocked for this enemy or shares no bit with a non-None
		/// layer. Returns null on a non-authoritative instance or with no Target.
		/// </summary>
		public CombatRingSlot GetClosestSlot(IEnumerable<CombatRingSlot> slots, CombatRingSlot slotToExclude, CombatRingLayer layer, bool checkIfBlocked)
		{
			if (this.HasAuthority == false || Target == null)
				return null;

			var closestDistance = float.MaxValue;
			CombatRingSlot closestSlot = null;
			foreach (var slot in slots)
			{
				var distance = Vector2.DistanceSquared(slot.GetPosition(this).ToVector2(), this.Position2D);
				// The ">=" test keeps the first of two slots at equal distance.
				if (distance >= closestDistance || slot == null || slot == slotToExclude || IsSlotValid(slot) == false)
					continue;
				// The layer filter only runs together with the blocked check, and passing
				// CombatRingLayer.None turns the layer filter off.
				if (checkIfBlocked == true && ((slot.IsBlockedFor(this) == true) || (layer != CombatRingLayer.None && (slot.Layer & layer) == CombatRingLayer.None)))
					continue;
				closestDistance = distance;
				closestSlot = slot;
			}

			return closestSlot;
		}

		/// <summary>
		/// Same search as the overload above, but distances are measured from fromPosition instead
		/// of this enemy's position. The slot's own position is still resolved for this enemy.
		/// </summary>
		public CombatRingSlot GetClosestSlot(IEnumerable<CombatRingSlot> slots, Vector2 fromPosition, CombatRingSlot slotToExclude, CombatRingLayer layer, bool checkIfBlocked)
		{
			if (this.HasAuthority == false || Target == null)
				return null;

			var closestDistance = float.MaxValue;
			CombatRingSlot closestSlot = null;
			foreach (var slot in slots)
			{
				var distance = Vector2.DistanceSquared(slot.GetPosition(this).ToVector2(), fromPosition);
				if (distance >= closestDistance || slot == null || slot == slotToExclude || IsSlotValid(slot) == false)
					continue;
				if (checkIfBlocked == true && ((slot.IsBlockedFor(this) == true) || (layer != CombatRingLayer.None && (slot.Layer & layer) == CombatRingLayer.None)))
					continue;
				closestDistance = distance;
				closestSlot = slot;
			}

			return closestSlot;
		}

		/// <summary>
		/// Asks the ring that owns the current slot for an attack token. It returns false when the
		/// enemy holds no slot.
		/// </summary>
		protected virtual bool RequestSlotToken(bool isPriorityRequest = false)
		{
			if (CombatRingSlot == null)
				return false;
			else
				return CombatRingSlot.Ring.RequestToken(this, isPriorityRequest);
			
		}

		/// <summary>
		/// Asks the given player's own combat ring for a token, not the ring of the enemy's current
		/// slot.
		/// </summary>
		protected virtual bool RequestPlayerToken(Player player, bool isPriorityRequest = false)
		{
			if (player == null)
				return false;
			else
				return player.CombatRing.RequestToken(this, isPriorityRequest);
		}

		/// <summary>
		/// Decides whether an attack may begin. A pending grudge or block-counter reaction skips
		/// every other check.
		/// </summary>
		protected virtual bool TryStartAttack(bool isPriorityRequest)
		{
			if (IsGrudgeReactionAvailable || IsBlockCounterReactionAvailable)
				return true; // these are special, and always succeeded

			// The token is requested last and only when NeedsTokenToAttack is true. Thanks to
			// short-circuiting, an enemy that is not ready, has no target or sits in a non-Attack
			// slot never takes a token.
			return IsReadyToAttack && Target != null && CombatRingSlot != null && CombatRingSlot.Type == CombatRingSlotType.Attack && (NeedsTokenToAttack == false || RequestSlotToken(isPriorityRequest));
		}



		public override void StartAttack(MeleeAttackStats attack, bool inMovement, HomingDataType dataType = HomingDataType.Normal, bool checkHoming = true, AttackPhase skipToAttackPhase = AttackPhase.WindUp)
		{
			base.StartAttack(attack, inMovement, dataType, checkHoming, skipToAttackPhase);
		}

		/// <summary>
		/// A continuing attack keeps its cooldown, step counter and token. Only a real stop resets
		/// the cooldown and step, clears the spawn-sequence attack flag, and gives the token back
		/// to the target's ring on the authority.
		/// </summary>
		public override void StopAttack(bool isContinuingAttack = false)
		{
			var currentEnemyAttack = CurrentEnemyAttack;
			base.StopAttack(isContinuingAttack);

			if (isContinuingAttack == false)
			{
				ApplyNormalAttackCooldown();
				CurrentAttackStep = 0;
				if (_isInSpawnSequenceAttack)
				{
					_isInSpawnSequenceAttack = false;
				}

				if (Target != null && this.HasAuthority == true)
				{
					Target.CombatRing.ReleaseToken(this);
				}
			}
		}

		/// <summary>
		/// Opens a grudge reaction. It restarts the reaction cooldown, clears the grudge hit count
		/// and remember timer, and forces an NPC replication packet. Then it starts a random grudge
		/// attack from either range category, if one is available.
		/// </summary>
		protected virtual void StartGrudgeReaction()
		{
			Paris.Engine.Utilities.Assert.Throw(HasAuthority, "Non-authoritative behavior change.");

			_grudgeReactionActive = true;
			_reactionCooldownTimer = ReactionCooldown;
			_grudgeHitReceivedCount = 0;
			_grudgeRememberTimer = 0.0f;
			ReplicationNPC.ForcePacketReplication = true;

			_selectedNextAttack = GetRandomAttack(EnemyAttackSettings.AttackRangeCategory.Melee | EnemyAttackSettings.AttackRangeCategory.Ranged, EnemyAttackSettings.AttackReaction.Grudge);
			if (_selectedNextAttack != null)
			{
				StartEnemyAttack(_selectedNextAttack);
			}
		}

		/// <summary>
		/// Picks the follow-up attack tagged PostGrudge, melee or ranged. If no attack qualifies,
		/// nothing starts.
		/// </summary>
		protected virtual void StartPostGrudgeReaction()
		{
			Paris.Engine.Utilities.Assert.Throw(HasAuthority, "Non-authoritative behavior change.");

			_selectedNextAttack = GetRandomAttack(EnemyAttackSettings.AttackRangeCategory.Melee | EnemyAttackSettings.AttackRangeCategory.Ranged, EnemyAttackSettings.AttackReaction.PostGrudge);
			if (_selectedNextAttack != null)
			{
				StartEnemyAttack(_selectedNextAttack);
			}
		}

		/// <summary>
		/// Clears the block-remember timer and restarts the reaction cooldown before trying a
		/// BlockCounter attack. If GetRandomAttack returns null, no attack starts but the cooldown
		/// still applies.
		/// </summary>
		protected virtual void StartBlockCounterReaction()
		{
			Paris.Engine.Utilities.Assert.Throw(HasAuthority, "Non-authoritative behavior change");

			_blockRememberTimer = 0.0f;
			_reactionCooldownTimer = ReactionCooldown;

			_selectedNextAttack = GetRandomAttack(EnemyAttackSettings.AttackRangeCategory.Melee | EnemyAttackSettings.AttackRangeCategory.Ranged, EnemyAttackSettings.AttackReaction.BlockCounter);
			if (_selectedNextAttack != null)
			{
				StartEnemyAttack(_selectedNextAttack);
			}
		}

// override this, but call base
		public override void StartGrabReaction(Character attacker)
		{
			// Every instance leaves any spawn sequence and stops flying. Only the authority moves
			// the main state machine into GrabReaction.
			base.StartGrabReaction(attacker);

			InterruptSpawnSequence(); // it's important that this one occur BEFORE setting IsFlying false
								
			IsFlying = false;
			if (_fsmSpawnSequence.IsInState(EnemySpawnSequenceState.None) == false)
				_fsmSpawnSequence.ChangeState(EnemySpawnSequenceState.None);
			if (this.HasAuthority == true)
				_fsm.ChangeState(EnemyState.GrabReaction);
		}

		/// <summary>
		/// Ignored unless the enemy is in either grab-reaction state. On the authority, an attacker
		/// interruption leads to Interrupted. On other instances, an interruption leads to Idle,
		/// and a vanished attacker leads to Idle on any instance. Any other reason leaves the state
		/// unchanged.
		/// </summary>
		public override void StopGrabReaction(StopGrabReason reason)
		{
			if (_fsm.IsInState(EnemyState.GrabReaction) == false && _fsm.IsInState(EnemyState.GrabReactionBottomless) == false)
				return;

			base.StopGrabReaction(reason);

			// Non-authoritative instances drop the stored hit result here.
			if (HasAuthority == false)
			{
				_currentHitReceivedResult = null;
			}

			if (HasAuthority == true && reason == StopGrabReason.AttackerInterrupted)
			{
				_fsm.ChangeState(EnemyState.Interrupted);
			}
			else if (reason == StopGrabReason.AttackerInterrupted || reason == StopGrabReason.AttackerDisappeared)
			{
				_fsm.ChangeState(EnemyState.Idle);
			}
		}

		protected override void StartDeath()
		{
			base.StartDeath();

			// Leaving the wave on death is opt-in through DeactivateInWaveWhenDead.
			if (DeactivateInWaveWhenDead)
				IsActiveInWave = false;
		}

		/// <summary>
		/// Only restores normal animation speed after walk or run scaling. The playing animation is
		/// left as it is.
		/// </summary>
		public void StopWalkingOrRunningAnimation()
		{
			AnimationSpeed = 1.0f;
		}

		public override void RenderHUD()
		{
			base.RenderHUD();

			_warning?.RenderHUD(this.GetScreenPosition() + WarningOffset);
		}

		/// <summary>
		/// While selected in the editor, re-runs grab setup, draws the spawner and spawn-sequence
		/// overlays, and binds every melee and ranged attack state to this enemy as its source.
		/// </summary>
		public override void RenderEditor()
		{
			base.RenderEditor();

			if (Selected == true)
			{
				SetupCanGrab();
				_spawner?.RenderEditor();
				_spawnSequencePlayer?.RenderEditor(this);

				foreach (var attack in MeleeAttacks)
				{
					attack.EnemyAttackState.SetSource(this);
				}
				foreach (var attack in RangedAttacks)
				{
					attack.EnemyAttackState.SetSource(this);
				}
			}
		}

		public override void RenderDebug()
		{
			// only do this for active enemies!
			if (Active == false)
				return;

			base.RenderDebug();
			var graphics = Renderer.Singleton;

			if (DebugSettings.Singleton.GameObject.DebugInfo.ShowMovement == true)
			{
				if (_movementComponent.SeekDestination != null)
				{
					graphics.DrawLine(Position2D, _movementComponent.SeekDestination ?? Vector2.Zero, Color.Cyan);
					graphics.DrawFullCircle(_movementComponent.SeekDestination?? Vector2.Zero, 4, Color.Cyan);
				}
			}

			// Each debug text line moves the shared DebugTextPosition down 8 pixels, so later
			// lines, including the base class's, stack below it.
			if (DebugSettings.Singleton.GameObject.DebugInfo.ShowState == true && _fsm.IsInState(EnemyState.SpawnSequence) == true)
			{
				graphics.DrawText(graphics.DebugFontID, DebugTextPosition, "Spawn State: " + _fsmSpawnSequence.CurrentStateName, Color.Yellow, Color.Black);
				DebugTextPosition.Y += 8;
			}

			if (DebugSettings.Singleton.GameObject.DebugInfo.ShowAttackInfo == true)
			{
				graphics.DrawText(graphics.DebugFontID, DebugTextPosition, "Attack:" + (CurrentAttack != null ? $"{CurrentAttack?.Name} ({CurrentAttackPhase})" : "(none)"), Color.White, Color.Black);
				DebugTextPosition.Y += 8;
			}

			if (DebugSettings.Singleton.GameObject.DebugInfo.ShowPhysicInfo == true)
			{
				graphics.DrawText(graphics.DebugFontID, DebugTextPosition, "Collision Mask: " + BodyComponent.CollisionMask, Color.Yellow, Color.Black);
				DebugTextPosition.Y += 8;
				
				graphics.DrawText(graphics.DebugFontID, DebugTextPosition, "Velocity: " + BodyComponent.Displacement.MaxSpeed, Color.White, Color.Black);

				DebugTextPosition.Y += 8;
			}

			// Shown only for the enemy whose Name matches the debug setting. Text is anchored 10
			// and 40 pixels from the camera position, not at the enemy. Each attack line is white
			// when IsAttackValid returns None and red for any other result.
			if (DebugSettings.Singleton.GameObject.DebugInfo.ViewSpecificEnemyAttack == Name)
			{
				var attackViewPoint = Paris.Engine.Scene.Scene2d.Active.CurrentCamera.Position2D;

				attackViewPoint += new Vector2(10, 40);

				var attackRange = GetRangeCategory();
				graphics.DrawText(graphics.DebugFontID, attackViewPoint, $"{Name} Target: {(Target == null ? "None" : Target.Name)} Cornered: {CheckCornered()} RangeCategory: {attackRange.ToString()}", Color.White, Color.Purple);
				attackViewPoint.Y += 8;

				graphics.DrawText(graphics.DebugFontID, attackViewPoint, "Melee", Color.White, Color.Purple);
				attackViewPoint.Y += 8;

				for (int i = 0; i < _attackMeleeInstances.Length; ++i)
				{
					var result = IsAttackValid(MeleeAttacks[i], _attackMeleeInstances[i], EnemyAttackSettings.AttackReaction.None, false, out _);
					var color = result == AttackChoiceResult.None ? Color.White : Color.Red;
					graphics.DrawText(graphics.DebugFontID, attackViewPoint + new Vector2(10,0), MeleeAttacks[i].ToString() + " " + result.ToString(), color, Color.Purple);
					attackViewPoint.Y += 8;
				}

				graphics.DrawText(graphics.DebugFontID, attackViewPoint, "Range", Color.White, Color.Purple);
				attackViewPoint.Y += 8;

				for (int i = 0; i < _attackRangedInstances.Length; ++i)
				{
					var result = IsAttackValid(RangedAttacks[i], _attackRangedInstances[i], EnemyAttackSettings.AttackReaction.None, false, out _);
					var color = result == AttackChoiceResult.None ? Color.White : Color.Red;
					graphics.DrawText(graphics.DebugFontID, attackViewPoint + new Vector2(10, 0), RangedAttacks[i].ToString() + " " + result.ToString(), color, Color.Purple);
					attackViewPoint.Y += 8;
				}
			}

			// Outlines the combat bounds of the ring that owns the current slot, and marks the
			// enemy's position dropped to floor height.
			if (CombatRingSlot != null)
			{
				Renderer.Singleton.DrawRectangle(CombatRingSlot.Ring.CombatBounds, Color.Magenta);
				Renderer.Singleton.DrawDot(Position.WithZ(BodyComponent.FloorHeight).To2D(), Color.Yellow);
			}
		}

		/// <summary>
		/// Linking an object to the "SpawnerHandle" property stores the handle and rebuilds the
		/// spawner at once. Any other property, or a null link, goes to the base class.
		/// </summary>
		public override bool EditProperty(string propertyName, Vector2 mousePos, GameObjectHandle linkedObject)
		{
			if (linkedObject != null && propertyName == "SpawnerHandle")
			{
				SpawnerHandle = linkedObject;
				SetupSpawner();
				return true;
			}
			return base.EditProperty(propertyName, mousePos, linkedObject);
		}

		/// <summary>
		/// In the LowPriority state, players listed in the strafe target history are left out, so
		/// the enemy searches among the other players.
		/// </summary>
		protected Player FindClosestTarget()
		{
			if (_fsm.IsInState(EnemyState.LowPriority) == true)
			{
				return FindClosestTarget(Position2D, _strafeTargetHistory);
			}
			return FindClosestTarget(Position2D);
		}

		/// <summary>
		/// Convenience form that discards the distance output.
		/// </summary>
		public static Player FindClosestTarget(Vector2 sourcePosition, List<byte> ignoredPlayerIDs = null)
		{
			float d;
			return FindClosestTarget( sourcePosition, ignoredPlayerIDs, out d );
		}

		/// <summary>
		/// Considers players that are alive, not KO, have room in their combat ring and are the
		/// active player object, across every collection in the scene's player table. Squared
		/// distance is used for comparison, and the real distance is computed only when a closer
		/// player is found. With no eligible player, it returns null and distanceAway stays
		/// float.MaxValue.
		/// </summary>
		protected static Player FindClosestTarget(Vector2 sourcePosition, List<byte> ignoredPlayerIDs, out float distanceAway)
		{
			var closestDistance = float.MaxValue;
			distanceAway = float.MaxValue;
			Player closestPlayer = null;

			foreach (var players in Scene2d.Active.Players.Values)
			{
				foreach (Player player in players)
				{
					if (player.IsDead == false && player.IsInStateKO == false && player.CombatRing.IsFull == false && player.IsActivePlayerObject)
					{
						if (ignoredPlayerIDs?.Contains(player.PlayerInfo.PlayerID) == true)
							continue;

						var distance = Vector2.DistanceSquared(player.Position2D, sourcePosition);
						if (distance >= closestDistance)
							continue;

						closestDistance = distance;
						distanceAway = Vector2.Distance( player.Position2D, sourcePosition );
						closestPlayer = player;
					}
				}
			}

			return closestPlayer;
		}

		/// <summary>
		/// Filters players the same way as FindClosestTarget and splits them into grabbed and
		/// non-grabbed. With no grabbed player it returns null. With one, it returns that player.
		/// With more, it runs the closest search while ignoring the non-grabbed IDs, so the nearest
		/// grabbed player wins.
		/// </summary>
		protected static Player FindGrabbedTarget(Vector2 sourcePosition)
		{
			List<Player> grabbedTargets = new List<Player>();
			List<byte> nonGrabbedTargetIDs = new List<byte>();
			foreach (var players in Scene2d.Active.Players.Values)
			{
				foreach (Player player in players)
				{
					if (player.IsDead == false && player.IsInStateKO == false && player.CombatRing.IsFull == false && player.IsActivePlayerObject)
					{
						if (player.IsInStateGrabReaction)
						{
							grabbedTargets.Add(player);
						}
						else
						{
							nonGrabbedTargetIDs.Add(player.PlayerInfo.PlayerID);
						}
					}
				}
			}

			if ( grabbedTargets.Count == 0 )
			{
				return null;
			}
			else if ( grabbedTargets.Count == 1 )
			{
				return grabbedTargets[0];
			}
			else // 2
			{
				return FindClosestTarget(sourcePosition, nonGrabbedTargetIDs);
			}
			
		}

		/// <summary>
		/// Authority only. A grabbed player is preferred over the nearest player. While cheat 31 is
		/// active, the target is set to null.
		/// </summary>
		public virtual void UpdateTarget()
		{
			if (this.HasAuthority == false)
				return;

			var prevTarget = Target;

			Player newTarget = null;
			if (CheatManager.Singleton.IsActive(31) == false)
			{
				newTarget = FindGrabbedTarget(Position2D);
				if (newTarget == null)
					newTarget = FindClosestTarget();
			}
			SetTarget(newTarget);

			// When the target changes away from a previous one, the current slot is released so
			// that a new one is picked around the new target.
			if (prevTarget != null && Target != prevTarget)
				ReleaseCurrentSlot();
		}

		/// <summary>
		/// Handles the switch to a new target. With replicate true, only the authority may change
		/// the target. With replicate false, the local value may change on any instance and no
		/// message is sent. A token and slot held on the old target are released before the switch,
		/// so nothing stays reserved on the old ring.
		/// </summary>
		protected virtual void SetTarget(Player newTarget, bool replicate = true)
		{
			if ((this.HasAuthority == false && replicate == true))
				return;

			if (Target == newTarget)
				return;

			if (Target != null)
			{
				if (Target.CombatRing.HasToken(this))
				{
					Target.CombatRing.ReleaseToken(this);
				}
				ReleaseCurrentSlot();
			}

			Target = newTarget;

			if (replicate == true)
			{
				ReplicateTarget();
			}
		}

		protected void ReplicateTarget()
		{
			// The target-change message is sent only while the network manager is connected. In
			// offline play the target changes only locally.
			if (NetworkManagerBase.Singleton.IsConnected)
			{
				SendMessage(this, (int)GameNetworkMessageType.EnemyTargetChanged, new GameObjectNetworkMessageExtraInfo(Target), true);
			}
		}

		/// <summary>
		/// Stops all motion and leaves only gravity on the Z axis, capped at GravityMaxSpeed.
		/// </summary>
		protected virtual void StartIdleMovement()
		{
			BodyComponent.Displacement.Speed = Vector3.Zero;
			BodyComponent.Displacement.Acceleration = new Vector3(0, 0, GravityAcceleration);
			BodyComponent.Displacement.MaxSpeed = new Vector3(0, 0, GravityMaxSpeed);
		}

		protected virtual void TickIdleMovement(float deltaTime)
		{
			var animIdle = IdleAnim.GetAnimID();
			// The flying idle is used when the enemy is more than 2 units above the floor and a
			// flying idle is configured. For example, at Z 5 with floor 2 it applies, and at Z 3
			// it does not.
			var useFlyingIdle = Position.Z > BodyComponent.FloorHeight + 2 && !IdleAnimFlying.IsEmpty;
			if (useFlyingIdle)
				animIdle = IdleAnimFlying.GetAnimID();
			// The animation is only replayed while IsFlying is true and a different animation is
			// playing, so ground idles are left to other code.
			if (this.Animator.CurrentAnimationID != animIdle && this.IsFlying == true)
			{
				PlayAnimation(useFlyingIdle ? IdleAnimFlying.ID : IdleAnimName);
			}
		}

		protected virtual void StopIdleMovement()
		{
			// do nothing
		}

		/// <summary>
		/// Sets the horizontal speed cap to dir scaled by speedMax and applies the absolute
		/// acceleration on X and Y. The Z cap and Z acceleration are kept as they are, so gravity
		/// still works. dir is used as given, and a shorter vector gives a lower cap.
		/// </summary>
		public void MoveInDirection(Vector2 dir, float speedMax, float acceleration, bool flipToMovement = true)
		{
			acceleration = Math.Abs( acceleration );
			BodyComponent.Displacement.MaxSpeed = new Vector3(dir.X * speedMax, dir.Y * speedMax, BodyComponent.Displacement.MaxSpeed.Z);
			BodyComponent.Displacement.Acceleration = new Vector3(acceleration, acceleration, BodyComponent.Displacement.Acceleration.Z);

			// For example, dir.X of 0.005 with speedMax 100 gives 0.5, and the facing is kept.
			if (flipToMovement && Math.Abs( BodyComponent.Displacement.MaxSpeed.X ) >= 1 ) //don't flip if speed is basically 0
				HorizontalFlipped = BodyComponent.Displacement.MaxSpeed.X < 0;
		}

		public void StartFlyingAnimation()
		{
			if (Animator.CurrentAnimationID != IdleAnimFlying.GetAnimID())
			{
				PlayAnimation(IdleAnimFlying.ID);
			}
		}

		/// <summary>
		/// Starts walking when the walk animation is not playing, and otherwise advances it.
		/// </summary>
		public virtual void DoSeekWalk()
		{
			if (Animator.CurrentAnimationName != WalkAnimName)
			{
				StartWalking();
			}
			else
			{
				UpdateWalking();
			}
		}

		public override void StartWalking()
		{
			// An enemy that is airborne, not flying and over a real pit plays the jump-down
			// animation instead of walking, when that animation is set and the flag allows it.
			if (JumpDownPlayWhenFallingWalking &&
				IsOnGround == false &&
				IsFlying == false &&
				BodyComponent.CanTreatPitLikeFloor == false && 
				JumpDownAnim.IsEmpty == false)
			{
				PlayAnimation(JumpDownAnim.ID);
			}
			else
			{
				base.StartWalking();	
			}		
		}

		public override void StartRunning()
		{
			if (JumpDownPlayWhenFallingRunning &&
				IsOnGround == false &&
				IsFlying == false &&
				BodyComponent.CanTreatPitLikeFloor == false && 
				JumpDownAnim.IsEmpty == false)
			{
				PlayAnimation(JumpDownAnim.ID);
			}
			else if (_fsm.IsInState(EnemyState.LowPriority) == true)
			{
				return;
			}
			else
			{
				base.StartRunning();	
			}		
		}

		/// <summary>
		/// Picks between three cases. An airborne, non-flying enemy starts the jump-down fall. A
		/// grounded enemy coming out of the jump-down plays the landing. Everything else gets the
		/// normal idle. An already playing landing is left alone so it can finish.
		/// </summary>
		public override void StartIdle()
		{

			//land if we're spawned too high
			if (JumpDownPlayWhenFallingIdle &&
				IsOnGround == false &&
				IsFlying == false &&
				BodyComponent.CanTreatPitLikeFloor == false && 
				JumpDownAnim.IsEmpty == false && JumpDownAnim.IsValid)
			{
				PlayAnimation(JumpDownAnim.ID);
			}
			//Catch fall when passing floor threshold
			else if (IsOnGround == true &&
				     IsFlying == false &&
				     LandAnim.IsEmpty == false)
			{
				if (Animator.CurrentAnimationID == JumpDownAnim.GetAnimID())
				{
					PlayAnimation(LandAnim.ID);
				}
				else if (Animator.CurrentAnimationID == LandAnim.GetAnimID())
				{
				}
				else
				{
					base.StartIdle();					
				}
			}
			else
			{
				base.StartIdle();
			}
		}

		/// <summary>
		/// Returning true tells the caller the idle update was handled here. In order, it starts
		/// the jump-down if falling without it, keeps it while still falling, and switches to
		/// landing on touchdown. Only then does it fall back to the base idle.
		/// </summary>
		public override bool UpdateIdle()
		{
			//Emergency landing
			if (JumpDownPlayWhenFallingIdle &&
				IsOnGround == false &&
				IsFlying == false &&
				BodyComponent.CanTreatPitLikeFloor == false && 
				JumpDownAnim.IsEmpty == false &&
				Animator.CurrentAnimationID != JumpDownAnim.GetAnimID())
			{
				PlayAnimation(JumpDownAnim.ID);
				return true;
			}
			
			//Still falling - keep the jump down animation
			if (IsOnGround == false &&
				IsFlying == false && 
				Animator.CurrentAnimationID == JumpDownAnim.GetAnimID())
			{
				return true;
			}

			//Transition back into base idle
			if ( IsOnGround == true &&
				IsFlying == false &&
				LandAnim.IsEmpty == false &&
				JumpDownAnim.IsEmpty == false &&
				Animator.CurrentAnimationID == JumpDownAnim.GetAnimID())
			{
				PlayAnimation(LandAnim.ID);				
				return true;
			}

			return base.UpdateIdle();
		}

		public virtual void WalkInDirection(Vector2 dir, float speedMax, float acceleration, bool flipToMovement = true)
		{
			MoveInDirection(dir, speedMax, acceleration, flipToMovement);
			if (Animator.CurrentAnimationName != WalkAnimName)
			{
				StartWalking();
			}
			// The walk plays at full speed only once actual speed reaches the cap. For example,
			// with speedMax 100 and a speed length of 80, 6400 is less than 10000, so it plays at
			// 0.5 times CurrentMovementSpeedFactor.
			if (BodyComponent.Displacement.Speed.LengthSquared() >= speedMax * speedMax)
				AnimationSpeed = 1.0f * CurrentMovementSpeedFactor;
			else
				AnimationSpeed = 0.5f * CurrentMovementSpeedFactor;
		}

		/// <summary>
		/// Running always plays at full rate scaled by CurrentMovementSpeedFactor, with facing
		/// flipped to the movement.
		/// </summary>
		protected virtual void RunInDirection(Vector2 dir, float speedMax, float acceleration)
		{
			MoveInDirection(dir, speedMax, acceleration);
			if (Animator.CurrentAnimationName != RunAnimName)
			{
				StartRunning();
			}

			AnimationSpeed = 1f * CurrentMovementSpeedFactor;
		}


		/// <summary>
		/// Without a target, returns the unit facing direction. With a target, it aims at the
		/// target but keeps the angle within ChargeMaxAngle of the facing axis.
		/// </summary>
		public Vector2 GetChargeDirection()
		{
			var direction = Vector2.UnitX.InvertFacing(IsFacingRight);

			if (Target != null)
			{
				direction = (Target.Position2D - Position2D).NormalizedOrZero();

				var targetAngle = direction.Angle();

				var angleLimit = this.ChargeMaxAngle.DegreeToRadian();
				// Facing right, angles in the upper half-turn beyond the limit are cut to the
				// limit, and lower angles below 2π minus the limit are raised to it. For example,
				// with a 30° limit a 60° aim becomes 30°.
				if (this.IsFacingRight)
				{
					if (targetAngle > angleLimit && targetAngle < (float)Math.PI)
					{
						targetAngle = angleLimit;
					}
					else if (targetAngle < ((float)Math.PI * 2.0f) - angleLimit && targetAngle > (float)Math.PI)
					{
						targetAngle = ((float)Math.PI * 2.0f) - angleLimit;
					}
				}
				else
				{
					// Facing left, the angle is clamped to π ± limit, so with a 30° limit an aim
					// of 120° becomes 150°.
					targetAngle = targetAngle.Clamp((float)Math.PI - angleLimit, (float)Math.PI + angleLimit);
				}

				direction = ParisMath.Vector2FromAngle(targetAngle);
			}

			return direction;
		}

		/// <summary>
		/// The vertical angle splits speed between ground plane and height. Its X component scales
		/// the ground direction built from the horizontal angle, and its Y component becomes Z. The
		/// result is mirrored for facing and scaled by speed.
		/// </summary>
		public Vector3 GetJumpToPositionSpeed(float angleVertical, float angleHorizontal, float speed)
		{
			var vectorHorizontal = ParisMath.Vector2FromAngle(ParisMath.DegreeToRadian(angleHorizontal));
			var vectorVertical = ParisMath.Vector2FromAngle(ParisMath.DegreeToRadian(angleVertical));

			return new Vector3(vectorVertical.X * vectorHorizontal.X, vectorVertical.X * vectorHorizontal.Y, vectorVertical.Y).InvertFacing(IsFacingRight) * speed;
		}

		/// <summary>
		/// Keeps the launch speed as the horizontal cap and caps Z at GravityMaxSpeed, so the fall
		/// speed stays bounded.
		/// </summary>
		public Vector3 GetJumpToPositionMaxSpeed(Vector3 speed)
		{
			return new Vector3(speed.X, speed.Y, GravityMaxSpeed);
		}

		public virtual List<string> GetAttackStateNames()
		{
			var attacks = new List<string>();
			this.GetAttackStateNamesAddStates(attacks, typeof(Enemy.EnemyAttackState));
			return attacks;
		}

		/// <summary>
		/// Adds every value of the given enum except "Custom". Values from enums other than
		/// EnemyAttackState get a suffix naming the enum without "AttackState". For example, an
		/// enum named BossAttackState with value Slam gives "Slam (Boss)".
		/// </summary>
		protected void GetAttackStateNamesAddStates(List<string> attacks, Type attackStateEnum)
		{
			var enumValues = Enum.GetValues(attackStateEnum);
			foreach (var value in enumValues)
			{
				if ((value.ToString() == "Custom"))
					continue;

				var enumName = value.ToString();
				if (attackStateEnum != typeof(Enemy.EnemyAttackState))
				{
					enumName += " (" + attackStateEnum.Name.Replace("AttackState", "") + ")";
				}

				attacks.Add(enumName);
			}
		}

		/// <summary>
		/// Start a sequence for how this enemy is introduced into the world (can be scripted fall, a run in, or idle stance, as examples; or any combination)
		/// </summary>
		public void DoSpawnSequenceJumpToPosition(float angleVertical, float angleHorizontal, float speed)
		{
			// A jump is ignored while the spawn sequence is already falling or landing, so an
			// ongoing arc is not restarted.
			if (_fsmSpawnSequence.IsInState(EnemySpawnSequenceState.Fall) == true || _fsmSpawnSequence.IsInState(EnemySpawnSequenceState.Land) == true)
				return;

			BodyComponent.Displacement.Speed = GetJumpToPositionSpeed(angleVertical, angleHorizontal, speed);
			BodyComponent.Displacement.MaxSpeed = GetJumpToPositionMaxSpeed(BodyComponent.Displacement.Speed);
			BodyComponent.Displacement.Acceleration = new Vector3(0, 0, GravityAcceleration);
			// Passive playfield speed is turned off so that only the computed launch moves the
			// enemy during the jump.
			BodyComponent.IsAffectedByPlayfieldPassiveSpeed = false;

			DoSpawnSequenceFall();
		}

		/// <summary>
		/// Invokes the scripted fall action for this enemy in a spawn sequence.
		/// This will overwrite the position.Z setting at spawn - assumes this action will modify the position.Z as needed
		/// </summary>
		public void DoSpawnSequenceFall()
		{
			_fsmSpawnSequence.ChangeState(EnemySpawnSequenceState.Fall);
		}

		/// <summary>
		/// Invokes the scripted run in action for this enemy in a spawn sequence. 
		/// </summary>
		public void DoSpawnSequenceRunIn(bool useWalkSpeed)
		{
			// The walk-speed choice is stored before the state change so that the RunIn state can
			// read it.
			_runInUseWalkSpeed = useWalkSpeed;
			_fsmSpawnSequence.ChangeState(EnemySpawnSequenceState.RunIn);
		}

		/// <summary>
		/// Invokes the scripted idle action for this enemy in a spawn sequence.
		/// </summary>
		public void DoSpawnSequenceIdle()
		{
			_fsmSpawnSequence.ChangeState(EnemySpawnSequenceState.Idle);
		}

		/// <summary>
		/// Invokes the scripted fly-in action for this enemy in a spawn sequence.
		/// A landOnArrival of true means the enemy will start falling if it's high above the floor (to become idle or attack if configured)
		/// A landOnArrival of false means the enemy will remain flying and go directly into idle flying animation or attack if configured.
		/// </summary>
		public void DoSpawnSequenceFlyIn(bool landWhenFlyingIn, float gravity, float gravityAcceleration)
		{
			// The landing choice and both gravity values are stored before entering FlyIn, because
			// that state reads them.
			_landWhenFlyingInSpawnSequence = landWhenFlyingIn;
			_flyInSpawnGravity = gravity;
			_flyInSpawnGravityAcceleration = gravityAcceleration;
			_fsmSpawnSequence.ChangeState(EnemySpawnSequenceState.FlyIn);
		}

		/// <summary>
		/// Always returns false, so no seeking action is ever taken here.
		/// </summary>
		public bool CheckSeekingActions()
		{
			return false;
		}

		/// <summary>
		/// Returns true only when attacking at the seek destination is enabled, the seek is not
		/// toward a buzz position, the enemy is not LowPriority, and both the attack start and the
		/// attack state selection succeed.
		/// </summary>
		public bool CheckSeekingAtDestination(bool isSeekingBuzzPositionToAttack)
		{
			if (ShouldTryToAttackAtSeekDestination == true &&
				isSeekingBuzzPositionToAttack == false &&
				_fsm.IsInState(EnemyState.LowPriority) == false)
			{
				if (TryStartAttack(false))
				{
					if (SelectAttackState())
					{
						return true;
					}
				}
			}
			return false;
		}

		public void SeekInDirection(Vector2 dir)
		{
			// Facing the target overrides facing the movement. The walk flips facing itself only
			// when no turn animation exists. Otherwise the turn is played by facing a point one
			// unit along X in the direction of travel.
			var overrideFacing = ShouldFaceTarget();

			WalkInDirection(dir, this.WalkSpeed * CurrentMovementSpeedFactor, this.WalkAcceleration * CurrentMovementSpeedFactor, overrideFacing == false && ShouldFaceSeekMovement && TurnAnim.IsEmpty);
			if (overrideFacing == true)
			{
				TurnToFace(Target);
			}
			else if (ShouldFaceSeekMovement == true && TurnAnim.IsEmpty == false && BodyComponent.Displacement.MaxSpeed.X != 0)
			{
				var desiredDirection = Math.Sign(BodyComponent.Displacement.MaxSpeed.X);
				if (desiredDirection != HorizontalValue)
				{
					TurnToFacePosition(this.Position + Vector3.UnitX * desiredDirection);
					// Resets the animation speed that WalkInDirection just scaled, so the turn
					// plays at normal rate.
					AnimationSpeed = 1.0f;
				}
			}
		}
	}
}
