/*
 * Runs the enemy's state-machine handlers for moving to a start action, idling, seeking a combat
 * ring slot, melee, ranged and strafe attacks, and being hurt. Each handler receives a StateStep
 * and switches on it, and moves to another state through _fsm.ChangeState. State changes and new
 * seek destinations are mostly gated by HasAuthority; without authority the code mostly mirrors
 * movement and animation locally. Idle picks a combat ring slot and hands over to Seek once close,
 * Seek walks to the slot and falls back to Idle, and the three attack states do their own setup
 * before delegating to BaseStateAttack. Fields such as _localTimer are reused by several states
 * for different countdowns.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using NLog;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Paris;
using Paris.Engine;
using Paris.Engine.Combat;
using Paris.Engine.FSM;
using Paris.Engine.GameObject;
using Paris.Engine.Helper;
using Paris.Engine.Messaging;
using Paris.Engine.Physic;
using Paris.Engine.Save;
using Paris.Engine.Scene;
using Paris.Game.Attacks;
using Paris.Game.Combat;
using Paris.Game.Data;
using Paris.Game.HUD;
using Paris.Game.System.Components;

#pragma warning disable // there are too many warnings with this file.

namespace Paris.Game.Actor
{
	//###############################################################################################################################################

	/// <summary>
	/// Defines an enemy character.
	/// </summary>
	public partial class Enemy : NonPlayerCharacter, ICameraBlockWaveObject, IFlying
	{
		/// <summary>
		/// Heightmap flag of the zones an enemy moving to its start action must not walk into.
		/// </summary>
		private const int WATER_ZONE_HEIGHTMAP_FLAG = 512;

		/// <summary>
		/// Walks toward a destination derived from _moveToStartActionNextState, then enters that
		/// state once the destination is reached, a camera or horizontal playfield collision
		/// occurs, or water lies just ahead.
		/// </summary>
		public virtual void StateMoveToStartAction(StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
				case StateStep.Init:
					if (HasAuthority)
					{
						// Only the authority computes and sets the destination; other instances
						// run the Update logic against whatever seek destination the movement
						// component already holds.
						SetSeekDestination(GetMoveToStartActionDestination(_moveToStartActionNextState), true);
					}
					StartIdleMovement();
					PlayAnimation(GetIdleAnim(), false);

					// Being hurt while heading to the start action resumes at StartSeek instead of
					// the Idle default that Exit restores.
					_stateToReturnToOnHurtEnd = (byte)Enemy.EnemyState.StartSeek;
					break;
                case StateStep.Update:
					bool moveInWaterZone = false;
					Vector2? seekDest = _movementComponent.SeekDestination;
					if (seekDest.HasValue)
					{
						// The cast is safe here because HasValue was checked just above.
						Vector2 seekDir = (Vector2)seekDest - base.Position2D;
						Vector2 normVecSeekDir = ParisMath.NormalizedOrZero(seekDir);
						if (!IsFlying && !BodyComponent.CanTreatPitLikeFloor)
						{
							// Prevents seeking from jumping off a ledge before getting there.
							HeightmapInfo heightAtDestination = base.Scene.Playfield.GetHeightAtPos(base.Position2D + (normVecSeekDir * new Vector2(32.0f, 16.0f)));
							// The probe point sits ahead along the seek direction, scaled 32 in X
							// and 16 in Y; heading straight right, (1,0) probes 32 units to the
							// right. A null heightmap result never counts as water, and any other
							// flags are ignored by the bit test.
							if (heightAtDestination != null && ((int)heightAtDestination.Flag & WATER_ZONE_HEIGHTMAP_FLAG) != 0)
							{
								moveInWaterZone = true;
							}
						}
						// When water is ahead no movement is issued this frame, and the stop check
						// below then ends the state.
						if (!moveInWaterZone)
						{
							// Far from the destination, measured as a squared distance, the
							// regular seek steering is used; inside the reached radius a plain
							// move at walk speed and acceleration, both scaled by
							// CurrentMovementSpeedFactor, closes the last gap.
							if (seekDir.LengthSquared() >= MOVE_DESTINATION_REACHED_SQR)
							{
								SeekInDirection(normVecSeekDir);
							}
							else
							{
								MoveInDirection(normVecSeekDir, WalkSpeed * CurrentMovementSpeedFactor, WalkAcceleration * CurrentMovementSpeedFactor, false);
							}
						}
					}
					// Any one of these conditions ends the approach: arrival, any camera
					// collision, a horizontal playfield collision (Z is ignored), or the water
					// check above.
					if (_movementComponent.HasReachedSeekDestination || BodyComponent.CameraCollision != Vector3.Zero || BodyComponent.PlayfieldCollision.X != 0 || BodyComponent.PlayfieldCollision.Y != 0 || moveInWaterZone)
					{
						if (HasAuthority)
						{
							// Flying enemies just reset speed; ground enemies keep only gravity on
							// the Z axis so they stay grounded or fall.
							if (IsFlying)
							{
								BodyComponent.Displacement.ResetSpeed();
							}
							else
							{
								BodyComponent.Displacement.Speed = Vector3.Zero;
								BodyComponent.Displacement.Acceleration = new Vector3(0.0f, 0.0f, GravityAcceleration);
								BodyComponent.Displacement.MaxSpeed = new Vector3(0.0f, 0.0f, GravityMaxSpeed);
							}
							if (_movementComponent.HasReachedSeekDestination)
							{
								// Snaps onto the exact destination while keeping the current
								// height, so the next state starts from a precise point.
								Position = new Vector3((Vector2)_movementComponent.SeekDestination, Position.Z);
							}
							_fsm.ChangeState(_moveToStartActionNextState);
						}
						else
						{
							// Cancel any planned seeking.
							BodyComponent.Displacement.Speed *= Vector3.UnitZ;
							// Multiplying by UnitZ zeroes the X and Y components and keeps only
							// vertical motion.
							BodyComponent.Displacement.MaxSpeed *= Vector3.UnitZ;
							BodyComponent.Displacement.Acceleration *= Vector3.UnitZ;
							SetSeekDestination(null, true);
						}
						break;
					}
					// Only reached when no stop condition fired; a missing destination means the
					// approach cannot continue.
					if (HasAuthority && !_movementComponent.SeekDestination.HasValue)
					{
						// No seek destination could be found; return to idle.
						_fsm.ChangeState((byte)Enemy.EnemyState.Idle);
					}
					break;
				case StateStep.Timeout:
					break;
				case StateStep.Exit:
					// Exit restores both defaults, so every new entry into this state must set
					// _moveToStartActionNextState beforehand.
					_moveToStartActionNextState = (byte)Enemy.EnemyState.Idle;
					_stateToReturnToOnHurtEnd = (byte)Enemy.EnemyState.Idle;
					break;
				default:
					return;
			}
		}
		
		/// <summary>
		/// Whenever it has nothing to do, perform this.
		/// </summary>
		/// <param name="stateStep"></param>
		/// <param name="deltaTime"></param>
		protected virtual void StateIdle(StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
				case StateStep.Init:
					if (HasAuthority)
					{
						IsFlying = ShouldBeFlying();
					}
					float combinedWeights = WeightAttack + WeightGrab;
					// Rolls whether this idle phase prefers a grab slot. With WeightAttack 3 and
					// WeightGrab 1 the combined weight is 4 and grab wins when the random value is
					// below 0.25. When both weights are zero the division is skipped and grab is
					// never preferred.
					_preferGrabSlot = combinedWeights > 0 && (float)ParisMath.GetRandom() < WeightGrab / combinedWeights;
					// The distance check timer is re-rolled only when coming back from roaming;
					// from other states it keeps its remaining value.
					if (_fsm.PreviousState == (byte)EnemyState.Roam)
					{
						_distanceCheckTimer = DistanceCheckTime.GetRandomFloat();
					}
					_roamIdleTimer = RoamingIdleTime.GetRandomFloat();
					// While a post-attack delay is pending, no new attack is selected on entry.
					if (!_hasStartedNextAttackDelay)
					{
						TrySelectNextAttack(false);
					}
					StartIdleMovement();
					StartIdle();
					break;
				case StateStep.Update:

					// A true result from UpdateIdle consumes the whole frame, skipping every check
					// below.
					if (UpdateIdle())
					{
						break;
					}

					// The delay after an attack is counted down inside Idle; FinishAttack runs
					// once it reaches zero, and nothing else is processed until then.
					if (_hasStartedNextAttackDelay)
					{
						// Skip all processing until the next attack delay is done.
						_nextAttackDelay -= deltaTime;
						if (_nextAttackDelay <= 0.0f)
						{
							FinishAttack();
						}
						break;
					}

					UpdateTarget();
					if (HasAuthority)
					{
						bool wasFlying = IsFlying;

						IsFlying = ShouldBeFlying();
						// On the transition from flying to not flying, horizontal motion is
						// dropped and gravity is restored so the enemy falls back down.
						if (wasFlying && !IsFlying)
						{
							BodyComponent.Displacement.Speed = Vector3.Zero;
							BodyComponent.Displacement.Acceleration = new Vector3(0.0f, 0.0f, GravityAcceleration);
							BodyComponent.Displacement.MaxSpeed = new Vector3(0.0f, 0.0f, GravityMaxSpeed);
						}
					}

					// A running movement cooldown stops all targeting, attacking and movement
					// decisions below.
					if (_movementCooldownTimer > 0)
					{
						break;
					}

					if (Target == null)
					{
						// If there is no more Target, start roaming.
						if (HasAuthority)
						{
							_fsm.ChangeState((byte)EnemyState.NoTarget);
						}
						break;
					}
                    
					// The quick ranged attack is tried only when no state change has already been
					// requested this frame.
					if (!_fsm.HasChanged)
					{
						// Quick attack first, before doing anything else.
						if (TryQuickRangedAttack())
						{
							break;
						}
					}

					TrySelectNextAttack(false);
					
					CheckCombatRingSlot(deltaTime, _combatRingLayer, 0f);
					

					// The 8-unit horizontal dead zone keeps the enemy from flipping back and forth
					// when the target is nearly in line with it.
					if (CanFaceTarget && Math.Abs((float)Target.Position.X - (float)base.Position.X) >= 8.0f)
					{
						TurnToFace(Target);
					}
					
					// This timer keeps counting down on every frame that reaches here and is
					// shared by the no-slot case and the waiting-slot case below.
					_roamIdleTimer -= deltaTime;
					if (CombatRingSlot == null)
					{
						if (HasAuthority)
						{
							// There are no combat ring slots available; initiate a roaming idle state.
							if (_roamIdleTimer <= 0.0f)
							{
								_fsm.ChangeState((byte)EnemyState.Roam);
							}
						}
						break;
					}
					
					if (HasAuthority)
					{
						// The authority keeps the seek destination on the slot's current position,
						// which can move with the target.
						_movementComponent.SetSeekDestination(CombatRingSlot.GetPosition(this).ToVector2(), false);
					}
					if (!_movementComponent.HasSeekDestination)
					{
						break;
					}
					
					_distanceCheckTimer -= deltaTime;
					// With an attack or grab slot, once the distance timer has elapsed and the
					// enemy is close, Seek starts only if it is ready, has a selected attack, the
					// seek failure timer has run out, and it is on the ground; otherwise the frame
					// ends here without any of the checks below.
					if (HasAuthority && _distanceCheckTimer <= 0.0f && _movementComponent.HasReachedClosePosition)
					{
						if ((CombatRingSlot.Type == CombatRingSlotType.Attack || CombatRingSlot.Type == CombatRingSlotType.Grab))
						{
							if (IsReadyToAttack && _selectedNextAttack != null
								&& _seekFailureTimer <= 0.0f // Wait out the seek failure time.
								&& IsOnGround) // Must be on ground, to attack at all.
							{
								_fsm.ChangeState((byte)EnemyState.Seek);
							}
							break;
						}
					}
					
					if (HasAuthority)
					{
						// A slot marked Waiting, with no free attack slot on the target's ring and
						// the enemy not ready to attack, leads back to roaming once the roam idle
						// timer runs out.
						if (CombatRingSlot?.OccupantAction == CombatRingSlotAction.Waiting && 
							!Target.CombatRing.IsAttackSlotAvailable && !IsReadyToAttack)
						{
							// When waiting near a slot with no attack slot available and not ready to attack, return to roam.
							if (_roamIdleTimer <= 0.0f)
							{
								_fsm.ChangeState((byte)EnemyState.Roam);
							}
							return;
						}

						// May acquire an attack token from the ring; the token is released below
						// if the enemy turns out to be out of position.
						bool targetAcquired = TryStartAttack(false);
						if (_distanceCheckTimer <= 0.0f || targetAcquired)
						{
							Vector2 seekDestination = _movementComponent.SeekDestination.Value;
							// The enemy counts as out of position when it is outside the reached
							// radius of its slot or not fully on screen.
							bool enemyTooFarFromDest = Vector2.DistanceSquared(base.Position2D, seekDestination) > MOVE_DESTINATION_REACHED_SQR || !IsFullyOnScreen;
							float distanceBetweenInstAndTarget = Math.Abs(seekDestination.X - Target.Position2D.X);
							float distanceBetweenEnemyAndTarget = Math.Abs(base.Position2D.X - Target.Position2D.X);
							float distanceBetweenEnemyAndTargetYPos = Math.Abs(base.Position2D.Y - Target.Position2D.Y);
							// Being horizontally closer to the target than the slot is, while
							// within attack depth in Y, counts as good enough. With the slot 40
							// units from the target in X and the enemy at 20, within depth range,
							// no re-seek happens.
							bool tooCloseUnderStableTarget = distanceBetweenEnemyAndTarget < distanceBetweenInstAndTarget && distanceBetweenEnemyAndTargetYPos < TARGET_IN_ATTACK_RANGE_DEPTH_Y;
							if (enemyTooFarFromDest && !tooCloseUnderStableTarget)
							{
								if (targetAcquired)
								{
									// Free the token, if it had been acquired.
									CombatRingSlot.Ring.ReleaseToken(this, false);
								}
								// Re-seeking is allowed when the movement component is not
								// strictly waiting or the distance timer has elapsed, and then
								// only after the seek failure timer is over.
								if (!_movementComponent.IsStrictlyWaitingToSeekAgain || _distanceCheckTimer <= 0.0f)
								{
									// Wait out the seek failure timer first (if set), before seeking again.
									if (_seekFailureTimer <= 0.0f)
									{
										_fsm.ChangeState((byte)EnemyState.Seek);
									}
								}
								break;
							}
							// After a passing distance check the timer is re-rolled, so the next
							// check happens at a random interval.
							_distanceCheckTimer = DistanceCheckTime.GetRandomFloat();
							if (targetAcquired)
							{
								SelectAttackState();
								break;
							}
						}

						// Preventive blocking: while a target exists the timer counts down; on
						// expiry it is reset and a random roll against BlockPreventive decides
						// whether to block.
						if (CanBlock)
						{
							if (Target != null)
							{
								_blockCheckTimer -= deltaTime;
							}
							else
							{
								_blockCheckTimer = BlockPreventiveTimer;
							}
							if (_blockCheckTimer <= 0.0f)
							{
								_blockCheckTimer = BlockPreventiveTimer;
								if (ParisMath.GetRandom() < BlockPreventive)
								{
									_fsm.ChangeState((byte)EnemyState.Block);
									// The BeginBlockState message is sent only after the state
									// change has been requested.
									this.SendMessage(this, (int)PlayerMessages.BeginBlockState, null, true, true);
									break;
								}
							}
						}
					}
					TickIdleMovement(deltaTime);
					break;
				case StateStep.Timeout:
					break;
				case StateStep.Exit:
					// Leaving Idle for any reason clears the delay flag, so a delay cut short by
					// another state is not resumed and FinishAttack is not called from here.
					if (_hasStartedNextAttackDelay)
                    {
						_hasStartedNextAttackDelay = false;
					}
					_movementComponent.IsStrictlyWaitingToSeekAgain = false;
					EndIdle();
					StopIdleMovement();
					break;
				default:
					return;
			}
		}
        
		/// <summary>
		/// Seek for a target and try to attack it
		/// </summary>
		/// <param name="stateStep"></param>
		/// <param name="deltaTime"></param>
		protected virtual void StateSeeking(StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
				case StateStep.Init:
					// Entering Seek can switch a ground enemy into flying, but never switches a
					// flying one back.
					if (HasAuthority && !IsFlying)
					{
						IsFlying = ShouldBeFlying();
					}
					StartIdle();
					UpdateTarget();
					
					_movementComponent.StartSeeking();
					break;
				case StateStep.Update:

					// Enemy rising or landing from a jump.
					if (HasAuthority && !IsFlying && !IsOnGround)
                    {
						// An airborne ground enemy with no vertical acceleration gets gravity
						// back; seeking is suspended until it lands.
						if (BodyComponent.Displacement.Acceleration.Z == 0)
                        {
							BodyComponent.Displacement.Speed = Vector3.Zero;
							BodyComponent.Displacement.MaxSpeed = new Vector3(0.0f, 0.0f, GravityMaxSpeed);
							BodyComponent.Displacement.Acceleration = new Vector3(0.0f, 0.0f, GravityAcceleration);
						}
						break;
					}

					if (HasAuthority && !IsFlying)
					{
						IsFlying = ShouldBeFlying();
					}

					TryActivateCameraCollisions();

					if (HasAuthority)
					{
						// Reset the combat ring update timer when the enemy is outside the camera's screen zone.
						GameCamera2d cam = Scene2d.Active.CurrentCamera;
						Rectangle collisionAABB = BodyComponent.GetCollisionAtWorldPos();
						if (cam != null)
						{
							if (!cam.GetScreenZone().Contains(collisionAABB))
							{
								_combatRingUpdateTimer = 0.0f;
							}
						}
						CheckCombatRingSlot(deltaTime, _combatRingLayer, 0f);
						// Without a slot the authority goes roaming instead of seeking.
						if (CombatRingSlot == null)
						{
							_fsm.ChangeState((byte)EnemyState.Roam);
							break;
						}
                        
						if (!_fsm.HasChanged)
						{
							// Quick attack first, before doing anything else.
							if (TryQuickRangedAttack())
							{
								break;
							}
						}
					}

					// Without a slot, an instance without authority still walks toward its current
					// seek destination, but only if that point lies inside the camera bounds used
					// by the target's ring.
					if (CombatRingSlot == null)
                    {
						if (!HasAuthority && _movementComponent.HasSeekDestination && Target?.CombatRing?.IsPositionInsideCameraBounds(this, _movementComponent.SeekDestination.Value) == true)
						{
							DoSeekWalk();
						}
						break;
					}

					// Marks the occupied slot as attacking while the enemy closes in.
					CombatRingSlot.OccupantAction = CombatRingSlotAction.Attacking;
					
					// UpdateSeeking advances movement and reports one result that decides the
					// branch below.
					EnemyMovementComponent.SeekingResult seekResult = _movementComponent.UpdateSeeking(deltaTime);
					if (_movementComponent.HasSeekDestination && CombatRingSlot != null && Target?.CombatRing?.IsPositionInsideCameraBounds(this, _movementComponent.SeekDestination.Value) == true)
					{
						UpdateWalking();
					}
                    if (seekResult == EnemyMovementComponent.SeekingResult.WasInterrupted)
                    {
						break;
					}
                    if (seekResult == EnemyMovementComponent.SeekingResult.GotStuck)
					{
                        // Getting stuck zeroes the next-attack selection timer and starts
                        // SEEK_FAILURE_TIMEOUT, which Idle waits out before it seeks again.
                        _selectNextAttackCheckTimer = 0.0f;
                        _seekFailureTimer = SEEK_FAILURE_TIMEOUT;
                        _fsm.ChangeState((byte)EnemyState.Idle);
						break;
					}
					if (seekResult == EnemyMovementComponent.SeekingResult.ReachedDestination)
					{
						_fsm.ChangeState((byte)EnemyState.Idle);
						break;
					}
					// When roaming during an attack is allowed and its timer has gone negative,
					// the timer is cleared, the initial attack cooldown is applied, and the enemy
					// roams instead.
					if (CanRoamDuringAttackTime && 
						_roamTimerDuringAttack != null && _roamTimerDuringAttack < 0.0f)
					{
						_roamTimerDuringAttack = null;
						ApplyInitialAttackCooldown();
						_fsm.ChangeState((byte)EnemyState.Roam);
						break;
					}
					if (_localTimer > 0)
					{
						_localTimer -= deltaTime;
					}
					// The sign of the horizontal speed is compared with the facing. _localTimer
					// acts as a 0.25 second debounce so the walk cycle does not flip direction
					// every frame.
					int dirDiff = Math.Sign(BodyComponent.Displacement.Speed.X);
					if (dirDiff != 0 && _localTimer <= 0.0f)
					{
						if (HorizontalValue != dirDiff)
						{
							// Enemy doesn't move in the direction its facing, so play walk cycle in reverse.
							if (base.Animator.IsPlayingReversed)
							{
								break;
							}
							// The frame index is carried across so the walk cycle continues from
							// the same pose in the new direction.
							int currentFrame = base.Animator.CurrentFrameID;
							Animator.PlayReversed();
							Animator.CurrentFrameID = currentFrame;
							_localTimer = .25f;
						}
						else
						{
                            if (!base.Animator.IsPlayingReversed)
							{
								break;
							}
							int currentFrame = base.Animator.CurrentFrameID;
							Animator.PlayForward();
							Animator.CurrentFrameID = currentFrame;
							_localTimer = .25f;
						}
					}
					break;
				case StateStep.Deinit:
					// Deinit runs after the step's update, giving the movement component its
					// post-update pass.
					_movementComponent.PostUpdateSeeking(deltaTime);
					break;
				case StateStep.Exit:
					// Leaving Seek stops the walk animation, ends walking and stops seeking,
					// whichever state comes next.
					StopWalkingOrRunningAnimation();
					EndWalking();
					_movementComponent.StopSeeking();
					break;
				default:
					return;
			}
		}
		
		/// <summary>
		/// Attack by melee weapon using the <see cref="CurrentAttack"/> attack attributes.
		/// </summary>
		/// <param name="stateStep"></param>
		/// <param name="deltaTime"></param>
		protected virtual void StateAttackMelee(StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
				case StateStep.Init:
					// A grudge reaction gives armor for the attack; the flag lets Exit remove only
					// the armor granted this way.
					if (_grudgeReactionActive)
					{
						// Temporarily have Reaction Armor.
						_grudgeReactionAttackArmor = true;
						HasArmor = true;
					}
					break;
				case StateStep.Exit:
					if (_grudgeReactionAttackArmor)
					{
						HasArmor = false;
					}
					break;
				default:
					break;
			}
			// The shared attack logic runs after the melee-specific step, so on Init the armor is
			// already on before the attack starts.
			BaseStateAttack(stateStep, deltaTime);
		}

		/// <summary>
		/// Attack by ranged weapon using the <see cref="CurrentAttack"/> attack attributes.
		/// </summary>
		/// <param name="stateStep"></param>
		/// <param name="deltaTime"></param>
		protected virtual void StateAttackRanged(StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
				case StateStep.Init:
					// Same grudge-reaction armor handling as the melee state.
					if (_grudgeReactionActive)
					{
						// Temporarily have Reaction Armor.
						_grudgeReactionAttackArmor = true;
						HasArmor = true;
					}
					break;
				case StateStep.Exit:
					if (_grudgeReactionAttackArmor)
					{
						HasArmor = false;
					}
					break;
				default:
					break;
			}
			// The shared attack logic runs after the ranged-specific step, so on Init any grudge
			// armor is already on before the attack starts.
			BaseStateAttack(stateStep, deltaTime);
		}
		
		/// <summary>
		/// Attack using either a ranged projectile or a melee attack.
		/// Seek strafe ring slot positions as fast as possible. (copied and altered from <seealso cref="StateSeeking"/>.
		/// Shoot a projectile or pursue the target player until the laser attack ends.
		/// End result is the same as <seealso cref="StateAttackMelee"/> using optional movement.
		/// </summary>
		/// <param name="stateStep"></param>
		/// <param name="deltaTime"></param>
		protected virtual void StateStrafeAttack(StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
				case StateStep.Init:
					// Allow acquiring slot positions without claiming them; reset on exit.
					_canAcquireSlotWithoutClaiming = true;

					if (HasAuthority)
					{
						IsFlying = ShouldBeFlying();
					}
					// With a slot the enemy starts seeking its position at once; without one it
					// goes idle in place.
					if (CombatRingSlot != null)
					{
						_movementComponent.StartSeeking();
						_movementComponent.SetSeekDestination(CombatRingSlot.GetPosition(this).ToVector2(), true);
					}
					else
					{
						StopWalkingOrRunningAnimation();
						EndWalking();
						StartIdle();
						_movementComponent.StopSeeking();
					}
					// Resets all per-attack strafe data; _localTimer starts at StrafeMaxDuration
					// and caps the attack length.
					_strafeProjectile = null;
					_strafeProjectileSpawned = false;
					_strafeTargetHistory.Clear();
					_strafeTargetHistoryRememberTimer = 0;
					_isStrafeSeeking = false;
					AttackLoopTimer = null;
					_localTimer = StrafeMaxDuration;
					break;
				case StateStep.Update:
					if (HasAuthority)
					{
						IsFlying = ShouldBeFlying();
					}

					// Cut off the attack after a while, or once the spawned projectile is gone.
					_localTimer -= deltaTime;
					// A null projectile counts as inactive, so once a projectile has been spawned
					// its disappearance also ends the attack.
					if (_localTimer <= 0.0f || (_strafeProjectileSpawned && ((_strafeProjectile?.Active) != true)))
                    {
						_fsm.ChangeState((byte)EnemyState.Idle);
						break;
					}
					
					// Spawn the projectile for this attack.
					if (HasAuthority && !_strafeProjectileSpawned && !StrafeAttackProjectileSpawnByAnimationMessage &&
						_localTimer < StrafeMaxDuration - StrafeAttackProjectileSpawnDelay)
					{
						ShootProjectileAttack(GetCurrentProjectileSpawnInfo(GetProjectileAttackStep(CurrentAttack, AttackShotIndex).ProjectileAttack, null, 0));
						_strafeProjectileSpawned = true;
					}

					// Gradually remove target history.
					_strafeTargetHistoryRememberTimer -= deltaTime;
					if (_strafeTargetHistoryRememberTimer < 0.0f && _strafeTargetHistory.Count > 0)
					{
						// Drops one history entry at a random index whose upper bound is Count -
						// 2, clamped to 0, then waits StrafeAttackRememberDuration before dropping
						// another.
						_strafeTargetHistory.RemoveAt(ParisMath.GetRandom(0, Math.Max(_strafeTargetHistory.Count - 2, 0)));
						_strafeTargetHistoryRememberTimer = StrafeAttackRememberDuration;
					}

					// The previous slot is kept so a change can be detected after
					// CheckCombatRingSlot runs.
					CombatRingSlot prevCombatRingSlot = _combatRingSlot;
					
					if (HasAuthority)
					{
						// Reset the combat ring update timer when the enemy is outside the camera's screen zone.
						GameCamera2d cam = Scene2d.Active.CurrentCamera;
						Rectangle collisionAABB = BodyComponent.GetCollisionAtWorldPos();
						if (cam != null)
						{
							if (!cam.GetScreenZone().Contains(collisionAABB))
							{
								_combatRingUpdateTimer = 0.0f;
							}
						}
						UpdateTarget();
						// The ring layer follows whether the strafing enemy is currently flying.
						CombatRingLayer ringLayerToUse = IsFlying ? CombatRingLayer.Flying : CombatRingLayer.Ground;
						CheckCombatRingSlot(deltaTime, ringLayerToUse, 0f);
						
						// Calculate the new seek destination for seek mode.
						if (prevCombatRingSlot != _combatRingSlot)
						{
							if (CombatRingSlot != null)
							{
								if (prevCombatRingSlot == null)
								{
									_movementComponent.StartSeeking();
								}
								Vector2 newSeekDestination3 = CombatRingSlot.GetPosition(this).ToVector2();
								_movementComponent.SetSeekDestination(newSeekDestination3, true);
								if (!_movementComponent.HasReachedSeekDestination)
								{
									StartWalking();
									if (!_isStrafeSeeking)
									{
										_isStrafeSeeking = true;
										// Changes to the strafe-seeking flag are flagged for
										// replication, and only when CanReplicate is true.
										_replication.ReplicateStrafeSeeking = CanReplicate;
									}
								}
							}
							else
							{
								StopWalkingOrRunningAnimation();
								EndWalking();
								StartIdle();
								if (_isStrafeSeeking)
								{
									_isStrafeSeeking = false;
									_replication.ReplicateStrafeSeeking = CanReplicate;
								}
								BodyComponent.Displacement.MaxSpeed = new Vector3(0.0f, 0.0f, GravityMaxSpeed);
								BodyComponent.Displacement.Speed = Vector3.Zero;
								_movementComponent.StopSeeking();
							}
						}
					}
					else if (!_isStrafeSeeking)
					{
                        StopWalkingOrRunningAnimation();
                        EndWalking();
                        StartIdle();
                        BodyComponent.Displacement.MaxSpeed = new Vector3(0.0f, 0.0f, GravityMaxSpeed);
                        BodyComponent.Displacement.Speed = Vector3.Zero;
                    }

					// Move towards the seek destination.
					if (_movementComponent.SeekDestination.HasValue)
                    {
                        // Once at the destination, seeking is restarted and the destination
                        // replicated again when the enemy is away from it by the distance test
                        // below.
                        if (_movementComponent.HasReachedSeekDestination)
                        {
							if (Vector2.DistanceSquared(base.Position2D, _movementComponent.SeekDestination.Value) >= CurrentAttackReachX - 8.0f)
							{
								_movementComponent.StartSeeking();
								ReplicateCurrentSeekDestination();
							}
                        }

                        if (!_movementComponent.HasReachedSeekDestination)
						{
                            // Without authority, movement advances only while the replicated flag
                            // says the enemy is strafe-seeking.
                            if (HasAuthority || _isStrafeSeeking)
                            {
								EnemyMovementComponent.SeekingResult seekResult2 = _movementComponent.UpdateSeeking(deltaTime);
								// Interruption, arrival or a lost target ends the strafe movement:
								// any held token and slot are released, and speed is reduced to
								// vertical max speed only.
								if (seekResult2 == EnemyMovementComponent.SeekingResult.WasInterrupted || seekResult2 == EnemyMovementComponent.SeekingResult.ReachedDestination || Target == null)
								{
									if (CombatRingSlot != null && CombatRingSlot.Ring.HasToken(this))
									{
										CombatRingSlot.Ring.ReleaseToken(this, true);
										ReleaseCurrentSlot();
									}

									StopWalkingOrRunningAnimation();
									EndWalking();
									StartIdle();
									if (HasAuthority && _isStrafeSeeking)
									{
										_isStrafeSeeking = false;
										_replication.ReplicateStrafeSeeking = CanReplicate;
									}
									BodyComponent.Displacement.MaxSpeed = new Vector3(0.0f, 0.0f, GravityMaxSpeed);
									BodyComponent.Displacement.Speed = Vector3.Zero;
									_movementComponent.StopSeeking();
								}
								else if (HasAuthority && !_isStrafeSeeking)
								{
									_isStrafeSeeking = true;
									_replication.ReplicateStrafeSeeking = CanReplicate;
								}
							}
						}
                    }
					
					if (CurrentAttack != null)
					{
						// When moving versus standing changes, the current attack animation is
						// swapped for its counterpart of the same phase (start, loop or recovery).
						// The names are looked up before and after updating
						// AttackStartedInMovement.
						if (_movementComponent.SeekDestination.HasValue != AttackStartedInMovement)
						{
							// Switch the attack animations between their moving and standing variants.
							Character.AttackAnimationInfo originalAnims = GetAttackAnimationInfo(GetAttackAnimator(CurrentAttack), CurrentAttack, GetCurrentAttackAnimationFlags());
							
							AttackStartedInMovement = _movementComponent.SeekDestination.HasValue;

							Character.AttackAnimationInfo animInfo = GetAttackAnimationInfo(GetAttackAnimator(CurrentAttack), CurrentAttack, GetCurrentAttackAnimationFlags());
							if (Animator.CurrentAnimationName == originalAnims.AttackAnim)
							{
								Animator.CurrentAnimationName = animInfo.AttackAnim;
							}
							else if (Animator.CurrentAnimationName == originalAnims.AttackAnimLoop)
							{
								Animator.CurrentAnimationName = animInfo.AttackAnimLoop;
							}
							else if (Animator.CurrentAnimationName == originalAnims.AttackAnimRecovery)
							{
								Animator.CurrentAnimationName = animInfo.AttackAnimRecovery;
							}
							// If the animation isn't known, it is left as is.
						}
					}

					break;
				case StateStep.Deinit:
					// If the facing changed while the projectile is alive, it is unlinked, moved
					// to the spawn position for the new facing, and linked again.
					if (_strafeProjectile?.Active == true && _strafeProjectile.HorizontalFlipped != HorizontalFlipped)
					{
						// Reposition the projectile for the new facing.
						_strafeProjectile.Link = null;
						_strafeProjectile.Position = GetProjectileSpawnPosition(GetCurrentProjectileSpawnInfo(GetProjectileAttackStep(CurrentAttack, AttackShotIndex).ProjectileAttack, null, 0));
						_strafeProjectile.Link = this;
						_strafeProjectile.HorizontalFlipped = HorizontalFlipped;
					}
					break;
				case StateStep.Exit:
					// Exit stops seeking, clears the strafe flags, and kills a still-active
					// projectile so it does not outlive the attack.
					_movementComponent.StopSeeking();
					_isStrafeSeeking = false;
					_movementComponent.IsStrictlyWaitingToSeekAgain = false;

					_canAcquireSlotWithoutClaiming = false;

					if (_strafeProjectile?.Active == true)
					{
						_strafeProjectile.Kill(false);
					}
					_strafeProjectile = null;
					_strafeProjectileSpawned = false;
					break;
				default:
					break;
			}

			// The shared attack logic runs after the strafe-specific step.
			BaseStateAttack(stateStep, deltaTime);
		}

		// OTHER STATES #################################################################################################################

		/// <summary>
		/// Called in melee and in ranged attack states, to control all attack functions.
		/// Takes <see cref="CurrentAttack"/>.
		/// </summary>
		/// <param name="stateStep"></param>
		/// <param name="deltaTime"></param>
		protected void BaseStateAttack(StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
				case StateStep.Init:
					// The target options apply only when CurrentAttack is EnemyAttackStats; other
					// attack types just start.
					EnemyAttackStats currAtk = CurrentAttack as EnemyAttackStats;
					if (currAtk != null)
					{
						if (currAtk.ShouldChangeTargetOnStart)
						{
							UpdateTarget();
						}
						if (currAtk.ShouldFaceTarget)
						{
							Face(Target);
						}
					}
					StartAttack(CurrentAttack, false, HomingDataType.Normal);
					// Starting an attack state counts as interrupted until the attack finishes.
					_wasStateInterrupted = true;
					break;
                case StateStep.Update:
					// UpdateAttack returning true means the attack is done; it is skipped when a
					// state change was already requested this frame.
					if (!_fsm.HasChanged && UpdateAttack(deltaTime, HomingDataType.Normal))
					{
						_wasStateInterrupted = false;
						FinishAttack();
					}
					break;
				case StateStep.Timeout:
					break;
				case StateStep.Exit:
                    // The flag passed to StopAttack is true when the next state is also an attack
                    // state, or when an attack delay or attack hop has started.
                    StopAttack(IsStateAttackState((EnemyState)_fsm.NextState) ||
						_hasStartedNextAttackDelay || _hasStartedNextAttackHop);
					break;
				default:
					break;
			}
		}
		
		/// <summary>
		/// Generation 3 Hurt state.
		/// </summary>
		/// <param name="stateStep"></param>
		/// <param name="deltaTime"></param>
		protected virtual void StateHurt(StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
				case StateStep.Init:
					// Horizontal motion is dropped and only vertical max speed is kept for the
					// hitstun.
					BodyComponent.Displacement.Speed = Vector3.Zero;
					BodyComponent.Displacement.MaxSpeed = new Vector3(0.0f, 0.0f, GravityMaxSpeed);
					if (IsFlying)
					{
                        PlayAnimation(HitstunFlyingAnim.ID, false);
					}
					else
					{
						PlayAnimation(HitstunAnim.ID, false);
					}
					// The hitstun animation depends on whether the enemy is flying.
					StartNormalHit(false);
					// The instigator comes from the last hit received; that result may be null.
					if (FaceInstigatorOnHit)
					{
						Face(_currentHitReceivedResult?.Instigator);
					}
					// _localTimer here holds the hurt duration.
					_localTimer = HurtDuration;
					break;
				case StateStep.Update:
					UpdateNormalHit(deltaTime);
					// Hit processing still updates while frozen, but the hurt countdown is paused.
					if (IsFrozen)
					{
						break;
					}
					_localTimer -= deltaTime;
					if (_localTimer <= 0.0f)
					{
						// When the countdown ends, FinishHurt is called to end the hurt state.
						FinishHurt();
					}
					break;
				case StateStep.Timeout:
					break;
				case StateStep.Exit:
					// Exit stops the normal hit that Init started.
					StopNormalHit(false);
					break;
				default:
					break;
			}
		}
	}

	//###############################################################################################################################################
}
