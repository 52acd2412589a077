/*
 * Runs a shield-carrying boss that blocks with its shield, bashes, throws it as a projectile, and
 * has to get it back. A toss attack enters the ShieldThrow state, which unequips the shield. The
 * projectile callbacks keep a reference to the flying shield. Shield messages then either send the
 * boss into the catch or pick-up states, or start the recovery timers once the shield lies on the
 * ground. While the shield is dropped, Tick counts down a recovery delay and then an
 * emergency-armor delay, and the Idle and Roaming states call UpdateShieldRecovery to walk over to
 * it. A blocked hit primes a boosted shield bash, which can end in a dodge jump that itself ends
 * in another toss.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Combat;
using Paris.Engine.Damage;
using Paris.Engine.Data;
using Paris.Engine.Helper;
using Paris.Engine.Messaging;
using Paris.Engine.Physic;
using Paris.Engine.Types;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.FSM;
using Paris.Game.Attacks;
using Paris.Game.Damage;
using Paris.Game.Data;
using System.Collections.Generic;
using System.ComponentModel;

namespace Paris.Game.Actor
{
	/// <summary>
	/// Boss: Taskmaster
	/// </summary>
	public class Taskmaster : WebUsingBoss
	{
		#region Constantes
		protected const string CATEGORY_BOSS_DODGE_JUMP = "Boss - Dodge Jump";
		protected const string CATEGORY_BOSS_SHIELD_TOSS = "Boss - Shield Toss";
		protected const string CATEGORY_BOSS_SHIELD_BASH = "Boss - Shield Bash";

		// How long to spend scanning for the shield on the ground
		protected const float RECOVER_SHIELD_SCAN_DURATION = 0.1f;
		#endregion


		#region Enums
		/// <summary>
		/// Numbered from 36 so the values can be cast to EnemyState and driven through the same
		/// _fsm as the inherited states.
		/// </summary>
		protected enum TaskmasterState
		{
			ShieldThrow = 36,
			Shieldless,
			ShieldPickup,    // Pick up by running into
			ShieldCatch,     // Catch from sky
		}

		/// <summary>
		/// Attack-state values handed out by the enemy attack settings; GetStateByEnemyAttackState
		/// translates them into FSM states.
		/// </summary>
		protected enum TaskmasterAttackState
		{
			ShieldThrow = 10,
			DodgeJump,			
		}
		#endregion


		#region Fields
		/// <summary>
		/// Decides shield protection and blocking, and whether the equipment overlay is hidden;
		/// change it through SetShieldEquipped so the overlay animation resyncs.
		/// </summary>
		private bool _shieldEquipped = true;
		/// <summary>
		/// Set by OnAttackBlock and cleared when the shield bash finishes; while true, the bash
		/// gets a large choice boost.
		/// </summary>
		private bool _shieldBashReactionReady = false;     // Also a dodge jump cancel check
		/// <summary>
		/// Filled when a shield projectile is shot or arrives over the network, and cleared when
		/// the shield is caught or picked up; non-null means the shield is out of hand.
		/// </summary>
		private TaskmasterShield _thrownShield = null;
		/// <summary>
		/// Set by the dropped message; FinishAttack reads it to return to Idle instead of waiting
		/// in Shieldless.
		/// </summary>
		private bool _shieldDeflected = false;

		/// <summary>
		/// Runs first while the shield lies dropped; when it reaches zero the boss may go and fetch
		/// the shield.
		/// </summary>
		private float _recoverShieldDelayTimer = 0;
		/// <summary>
		/// Starts counting only after the delay timer runs out; at zero the boss becomes armored
		/// and cannot be grabbed.
		/// </summary>
		private float _recoverShieldEmergencyArmorTimer = 0;
		/// <summary>
		/// Above zero means a walk to the shield has just been started, which is what
		/// IsRecoveringShield reports.
		/// </summary>
		private float _recoverShieldScanTimer = 0;
		/// <summary>
		/// Requests a shield toss once the current hop lands; FinishHop consumes it.
		/// </summary>
		private bool _shieldTossAfterHop = false;
		/// <summary>
		/// Indices into RangedAttacks and MeleeAttacks, resolved in Init; they stay -1 if the
		/// referenced attack is not found.
		/// </summary>
		private int _shieldTossEnemyAttackIndex = -1;
		private int _shieldBashEnemyAttackIndex = -1;
		#endregion


		#region Settings

		[GameObjectAttributes]
		[Category("Boss")]
		[Description("")]
		public Range RecoverShieldDelay { get; set; } = new Range(2, 4);

		[GameObjectAttributes]
		[Category("Boss")]
		[Description("")]
		public float RecoverShieldEmergencyArmorDelay { get; set; } = 2;

		[GameObjectAttributes]
		[Category("Boss")]
		[Description("")]
		public DifficultyFloat RecoverShieldExtraDelayFactorByDifficulty { get; set; } = new DifficultyFloat(2, 1.5f, 1);
		
		[GameObjectAttributes]
		[Category("Boss")]
		[Description("")]
		public float RecoverShieldQuickGrabDistance { get; set; } = 24;

		[GameObjectAttributes]
		[Category("Animation")]
		[Description("")]
		public AnimationID ShieldPickUpAnim { get; set; } = new AnimationID("Shieldpickup");

		[GameObjectAttributes]
		[Category("Animation")]
		[Description("")]
		public AnimationID ShieldCatchAnim { get; set; } = new AnimationID("Shieldcatch");

		[GameObjectAttributes]
		[Category("Boss")]
		[Description("")]
		public EnemyAttackID ShieldTossAttack { get; set; } = new EnemyAttackID();

		[GameObjectAttributes]
		[Category("Boss")]
		[Description("")]
		public EnemyAttackID ShieldBashAttack { get; set; } = new EnemyAttackID();
		#endregion

		#region Boss Settings

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_DODGE_JUMP)]
		[Description("Distance to dodge jump")]
		public float DodgeJumpDistance { get; set; } = 120;

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_DODGE_JUMP)]
		[Description("Angle spread to dodge jump backwards")]
		public float DodgeJumpAngleSpreadDegrees { get; set; } = 60;

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_DODGE_JUMP)]
		[Description("Duration for armor to last when dodge-jumping, 0 = indefinite until hop finish")]
		public float DodgeJumpArmorDuration { get; set; } = 0;

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_DODGE_JUMP)]
		[Description("Has armor during dodge-jump?")]
		public bool DodgeJumpHasArmor { get; set; } = true;
		
		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_SHIELD_TOSS)]
		[Description("")]
		public float ShieldTossWaitShieldlessTimeout { get; set; } = 3;
		
		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_SHIELD_TOSS)]
		[Description("Minimum cooldown to set on web swing after a shield toss")]
		public float ShieldTossWebSwingDelay = 3;

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_SHIELD_TOSS)]
		[Description("Minimum cooldown to set on shield toss after performing a shield toss")]
		public float ShieldTossAfterShieldRecoverDelay = 10;

		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_SHIELD_TOSS)]
		[Description("Chance to dodge jump after a shield bash")]
		public float ShieldBashChanceToDodgeJump = 1;
		
		[GameObjectAttributes]
		[Category(CATEGORY_BOSS_SHIELD_TOSS)]
		[Description("Chance to toss after the dodge jump after a shield bash")]
		public float ShieldBashChanceToTossAfterDodgeJump = 0.7f;
		#endregion

		public Taskmaster()
			: base()
		{

		}

		public bool IsInStateGrabReaction { get { return _fsm.IsInState(States.GrabReaction); } }

		public bool IsRecoveringShield { get { return _recoverShieldScanTimer > 0; } }
		/// <summary>
		/// True only while a thrown shield exists, is not equipped, and reports itself as dropped
		/// on the ground.
		/// </summary>
		public bool HasDroppedShield { get { return _thrownShield != null && _shieldEquipped == false && _thrownShield.IsDropped; } }

		#region Combat

		public override bool CanCurrentlyBeGrabbed
		{
			// Checks the emergency case first, so once both recovery timers have expired the boss
			// refuses grabs whatever the base class says.
			get
			{
				// Cannot be grabbed once the shield has been dropped for too long
				if (HasDroppedShield && _recoverShieldEmergencyArmorTimer <= 0)
					return false;

				// Cannot be grab while shield equipped
				if (IsShieldProtected() || base.CanCurrentlyBeGrabbed == false)
					return false;

				return true;
			}
		}

		public override bool CanBlock
		{
			// The boss blocks only while the shield is actually protecting it, and even then the
			// base class has the final say.
			get
			{
				// Shield covers our side as well
				if (IsShieldProtected())
					return base.CanBlock;
				return false;
			}
		}

		protected override bool HasBodyShield
		{
			get
			{
				return IsShieldProtected();
			}
		}

		public override bool IsCurrentlyArmored
		{
			// Uses the same expired-emergency condition as CanCurrentlyBeGrabbed, so a shield left
			// on the ground too long makes the boss both ungrabbable and armored.
			get
			{
				// Armored when: 
				// 1. Shield has been dropped for too long
				// 2. Flying around
				if (HasDroppedShield &&
					_recoverShieldEmergencyArmorTimer <= 0)
				{
					return true;
				}
				if (_fsm.IsInState(WebUsingBossState.WebSwing))
					return true;
				return base.IsCurrentlyArmored;
			}
		}

		// Not ready to attack once it's time to go recover the dropped shield
		public override bool IsReadyToAttack
		{
			get
			{
				// A grudge reaction can still attack, so getting the shield back does not suppress
				// it.
				if (HasDroppedShield &&
					_recoverShieldDelayTimer <= 0 &&
					IsGrudgeReactionAvailable == false)
				{
					return false;
				}
				return base.IsReadyToAttack;
			}
		}
		#endregion

		#region Load
		public override void Init()
		{
			// Both attack IDs need this boss as their source before GetIsMeleeAndIndex can find
			// them in the attack lists.
			base.Init();

			ShieldTossAttack.Source = this;
			ShieldBashAttack.Source = this;

			(bool isMelee, int index) = ShieldTossAttack.GetIsMeleeAndIndex();
			_shieldTossEnemyAttackIndex = index;
			(isMelee, index) = ShieldBashAttack.GetIsMeleeAndIndex();
			_shieldBashEnemyAttackIndex = index;

			// The asserts are skipped in the editor, where the attacks may not be set up yet.
			if (GameContextManager.Singleton.EditorMode == false)
			{
				Debug.EngineAssert(_shieldTossEnemyAttackIndex != -1, "No shield toss was found, referenced attack: " + ShieldTossAttack.ToString());
				Debug.EngineAssert(_shieldBashEnemyAttackIndex != -1, "No shield bash was found, referenced attack: " + ShieldBashAttack.ToString());
			}
		}

		public override void Uninit()
		{
			base.Uninit();
		}

		public override void Reset()
		{
			base.Reset();

			_shieldEquipped = true;
			_equipmentOverlayHidden = false;
			_shieldBashReactionReady = false;
			_thrownShield = null;
			_shieldDeflected = false;
			// Rerolls the recovery delay exactly as the dropped message does, so every life starts
			// with fresh timers.
			_recoverShieldDelayTimer = RecoverShieldDelay.GetRandomFloat() * RecoverShieldExtraDelayFactorByDifficulty.Get(GameInfo.Singleton.DifficultySetting);
			_recoverShieldEmergencyArmorTimer = RecoverShieldEmergencyArmorDelay;
			_recoverShieldScanTimer = 0;
			_shieldTossAfterHop = false;
		}

		protected override void AddStates()
		{
			base.AddStates();

			// Always call last
			_fsm.AddState(new State(StateShieldThrow));
			_fsm.AddState(new State(StateShieldless));
			_fsm.AddState(new State(StateShieldPickup));
			_fsm.AddState(new State(StateShieldCatch));
		}

		protected override void AddMessageLinks()
		{
			base.AddMessageLinks();

			// These three shield messages have to be linked here, or ProcessMessage never sees
			// them.
			LinkMessage((int)DamageInfoEx.MessageTypes.ProjectileShieldDeflect);
			LinkMessage((int)DamageInfoEx.MessageTypes.ProjectileShieldRecovery);
			LinkMessage((int)DamageInfoEx.MessageTypes.ProjectileShieldDropped);
		}
#endregion

		#region Combat

		/// <summary>
		/// Checks run in order: any hurt, KO, knockdown, thrown or grab-reaction state disables the
		/// shield, then it must be equipped, and then web actions and attacks whose names contain
		/// "Rising", "Bash" or "Throw" let hits through.
		/// </summary>
		protected bool IsShieldProtected()
		{
			// No material/shield protection?
			if (IsKO || 
				IsInStateHurt ||
				IsInStateKO ||
				IsInStateKnockdown ||
				IsInStateThrown ||
				IsInStateGrabReaction)
			{
				return false;
			}

			if (_shieldEquipped)
			{
				// No shield cover during web actions
				if (_fsm.IsInState(WebUsingBossState.WebShoot))
					return false;

				if (_fsm.IsInState(WebUsingBossState.WebSwing))
					return false;

				// Attack pass thru shield
				if (_fsm.IsInState(States.Attack) && (CurrentAttack?.Name?.Contains("Rising") == true || CurrentAttack?.Name?.Contains("Bash") == true || CurrentAttack?.Name?.Contains("Throw") == true))
					return false;
				
				return true;
			}
			return false;
		}
		#endregion

		#region Animation
		/// <summary>
		/// Acts only when the value changes; on re-equip it force-plays the equipment animation
		/// matching the current body animation so the overlay does not lag behind.
		/// </summary>
		public void SetShieldEquipped(bool value)
		{
			if (_shieldEquipped != value)
			{
				_shieldEquipped = value;
				_equipmentOverlayHidden = !_shieldEquipped;
				if (_shieldEquipped)
				{
					string shieldAnimation = FindEquipmentAnimation(Animator.CurrentAnimationName);
					if (string.IsNullOrEmpty(shieldAnimation) == false)
					{
						// Force play it
						PlayEquipmentAnimation(shieldAnimation, false);
					}
				}
			}
		}
		#endregion

		#region Tick
		public override void Tick(float deltaTime)
		{
			base.Tick(deltaTime);

			// Recomputed every tick because _equipmentOverlayHidden is also written by the base
			// class and by Reset.
			_equipmentOverlayHidden = !_shieldEquipped;

			// Recover shield logic
			if (HasAuthority)
			{
				if (HasDroppedShield)
				{
					// Two-stage countdown: the emergency timer moves only after the delay reaches
					// zero, so with a 3 s delay and the default 2 s emergency delay the boss is
					// armored 5 s after the drop.
					if (_recoverShieldDelayTimer > 0)
						_recoverShieldDelayTimer -= deltaTime;
					else if (_recoverShieldEmergencyArmorTimer > 0)
						_recoverShieldEmergencyArmorTimer -= deltaTime;
				}
			}
		}
		#endregion

		#region Attacks
		protected override bool IsStateAttackState(EnemyState state)
		{
			// Counting ShieldThrow as an attack state keeps OnAttackBlock from interrupting a toss
			// with a block reaction.
			if (state == (EnemyState)TaskmasterState.ShieldThrow)
				return true;
			return base.IsStateAttackState(state);
		}

		public override List<string> GetAttackStateNames()
		{
			List<string> stateNames = base.GetAttackStateNames();

			GetAttackStateNamesAddStates(stateNames, typeof(TaskmasterAttackState));
			return stateNames;
		}

		protected override byte GetStateByEnemyAttackState(byte state)
		{
			switch ((TaskmasterAttackState)state)
			{
				case TaskmasterAttackState.ShieldThrow:
					return (byte)TaskmasterState.ShieldThrow;
				case TaskmasterAttackState.DodgeJump:
					// DodgeJump has no FSM state of its own; StartEnemyAttackState intercepts it
					// and runs StartDodgeJump instead.
					return byte.MaxValue;
			}
			return base.GetStateByEnemyAttackState(state);
		}

		/// <summary>
		/// Tries up to five random hop destinations away from the facing side and takes the first
		/// one that hits no platform, wall or hole and is visible on screen; returns false, leaving
		/// _shieldTossAfterHop untouched, when all five fail.
		/// </summary>
		private bool StartDodgeJump(bool shieldTossAfterHop)
		{
			// Dodge to the opposite away from facing
			bool isFacingLeft = IsFacingRight == false;
			// The screen zone is shrunk by DodgeJumpDistance minus 8 (112 at the default) on each
			// axis; if the boss is not fully inside that inner area the direction flips, so it
			// jumps back toward the screen interior.
			if (Scene.CurrentCamera.GetScreenZone().InflateExt(new Vector2(-DodgeJumpDistance + 8)).Contains(GetCollisionZone()) == false)
				isFacingLeft = !isFacingLeft;
			for (int i = 0; i < 5; ++i)
			{
				float spreadLimit = ParisMath.DegreeToRadian(DodgeJumpAngleSpreadDegrees);
				// With the default spread of 60 degrees the angle falls between about -1.047 and
				// 1.047 radians around the backward direction.
				float angle = ParisMath.GetRandom(-spreadLimit, spreadLimit);
				Vector3 hopDestination = Position + (ParisMath.InvertFacing(ParisMath.Vector3FromAngle(angle), isFacingLeft) * DodgeJumpDistance);
				if (Scene.CollisionManager.IsRectCollidingWithPlayfield(BodyComponent.CollisionRect.OffsetExt(hopDestination), PlayfieldFlag.Platform | PlayfieldFlag.Wall | PlayfieldFlag.Hole, false, true) == false &&
					Scene.IsVisibleOnScreen(BodyComponent.CollisionRect.OffsetExt(hopDestination)))
				{
					_shieldTossAfterHop = shieldTossAfterHop;
					StartHop(hopDestination, DodgeJumpHasArmor, DodgeJumpArmorDuration);
					return true;
				}
			}
			return false;
		}

		protected override void FinishHop()
		{
			if (HasAuthority)
			{
				// Was this a dodge jump hop with toss after it?
				if (_shieldTossAfterHop)
				{
					// Throw shield back
					StartEnemyAttack(RangedAttacks[_shieldTossEnemyAttackIndex]);
					_shieldTossAfterHop = false;
				}
			}

			base.FinishHop();
		}

		protected override bool StartEnemyAttackState(byte attackState)
		{
			if (attackState == (byte)TaskmasterAttackState.DodgeJump)
			{
				// Passes the current flag so a dodge jump picked by the attack selector keeps any
				// toss already requested.
				if (StartDodgeJump(_shieldTossAfterHop))
					return true;
				return false;
			}
			return base.StartEnemyAttackState(attackState);
		}
		
		public override bool TryGetAttackChoiceModifiers(EnemyAttackSettings setting, out int chanceModifier)
		{
			chanceModifier = 0;

			// Only the first attack in the setting is inspected; an attack counts as a shield
			// attack purely because its name contains "Shield".
			CharacterAttackInfo info = setting.AttackList.FirstOrDefault();
			EnemyAttackStats attackStats = info?.AttackID.GetAttack<EnemyAttackStats>();
			if (attackStats != null && attackStats.Name.Contains("Shield"))
			{
				// Projectile
				if (attackStats.ProjectileAttackSteps.Count >= 1)
				{
					// Returning the equip state makes every shield attack unavailable while the
					// shield is out of hand.
					return _shieldEquipped;
				}
				// Bash
				else
				{
					// Boost bash if reaction is ready
					if (_shieldEquipped && _shieldBashReactionReady && setting == MeleeAttacks[_shieldBashEnemyAttackIndex])
						chanceModifier = 10000;
					return _shieldEquipped;
				}
			}
			return base.TryGetAttackChoiceModifiers(setting, out chanceModifier);
		}

		protected override void FinishAttack()
		{
			// End shield block reaction
			if (CurrentEnemyAttack == MeleeAttacks[_shieldBashEnemyAttackIndex])
			{
				// The reaction is spent whether or not a jump follows.
				_shieldBashReactionReady = false;

				// Should we jump?
				if (ParisMath.GetRandom() < ShieldBashChanceToDodgeJump)
				{
					_shieldTossAfterHop = ParisMath.GetRandom() < ShieldBashChanceToTossAfterDodgeJump;
					// On a successful jump the method returns without calling base.FinishAttack;
					// if no destination is found it falls through to the normal finish.
					if (StartDodgeJump(_shieldTossAfterHop))
						return;
				}
			}

			// Back to idle
			if (HasAuthority)
			{
				// Leaving ShieldThrow skips base.FinishAttack and waits in Shieldless for the
				// shield to come back, unless the dropped message already arrived.
				if (_fsm.IsInState(TaskmasterState.ShieldThrow))
				{
					// Failed to reattach? (this can happen if player holds the shield guard for a long time)
					if (_shieldDeflected)
					{
						_fsm.ChangeState(States.Idle);
						_shieldDeflected = false;
					}
					// The usual way
					else
					{
						_fsm.ChangeState(TaskmasterState.Shieldless);
					}
					return;
				}
			}
			base.FinishAttack();
		}

		protected override void OnProjectileJustShot(Projectile projectile)
		{
			if (CurrentAttack != null)
			{
				// The shield projectile is recognised by the name of the current attack's first
				// projectile step; the cast leaves _thrownShield null if the projectile is not a
				// TaskmasterShield.
				ProjectileAttackStats stats = CurrentAttack.ProjectileAttackSteps.FirstOrDefault()?.ProjectileAttackID?.GetAttack();
				if (stats != null && stats.Name.Contains("Shield"))
				{
					_thrownShield = projectile as TaskmasterShield;
				}
			}
		}

		protected override void OnProjectileSpawnedFromNetwork(Projectile projectile)
		{
			// Same as shot, only on the client side
			if (HasAuthority == false)
			{
				if (CurrentAttack != null)
				{
					ProjectileAttackStats stats = CurrentAttack.ProjectileAttackSteps.FirstOrDefault()?.ProjectileAttackID?.GetAttack();
					if (stats != null && stats.Name.Contains("Shield"))
					{
						_thrownShield = projectile as TaskmasterShield;
					}
				}
			}
		}
		#endregion

		#region Inputs / Messages
		public override void ProcessMessage(ParisObject sender, int messageType, Paris.Engine.Messaging.MessageExtraInfo param)
		{
			base.ProcessMessage(sender, messageType, param);

			switch ((DamageInfoEx.MessageTypes)messageType)
			{
				// Just pick up the dropped shield and go back to normal actions
				case DamageInfoEx.MessageTypes.ProjectileShieldDeflect:
				case DamageInfoEx.MessageTypes.ProjectileShieldRecovery:
					{
						// When any of these conditions fails the message is ignored and the shield
						// stays where it is.
						if (IsDead == false && 
							IsInStateHurt == false && 
							IsInStateKnockdown == false && 
							IsStaggered == false && 
							GrabInstigator == null)
						{
							// Discard immediately if still in projectile form
							_thrownShield?.Despawn();

							_thrownShield = null;
							// Applies the normal cooldown only when none is already pending.
							if (_attackCooldownTimer <= 0)
								ApplyNormalAttackCooldown();

							// Wait until the next recover shield dropped before allowing toss again
							_attackRangedInstances[_shieldTossEnemyAttackIndex].Cooldown = ShieldTossAfterShieldRecoverDelay;

							// Start catch or pick up animation
							if (messageType == (int)DamageInfoEx.MessageTypes.ProjectileShieldDeflect)
								_fsm.ChangeState(TaskmasterState.ShieldCatch);
							else
								_fsm.ChangeState(TaskmasterState.ShieldPickup);
						}
					}
					break;

				// Shield dropped, recovery timeout effect
				case DamageInfoEx.MessageTypes.ProjectileShieldDropped:
					{
						// Restarts both recovery stages for the new drop, with the same roll as
						// Reset.
						_recoverShieldDelayTimer = RecoverShieldDelay.GetRandomFloat() * RecoverShieldExtraDelayFactorByDifficulty.Get(GameInfo.Singleton.DifficultySetting);
						_recoverShieldEmergencyArmorTimer = RecoverShieldEmergencyArmorDelay;
						_recoverShieldScanTimer = 0;
						_shieldDeflected = true;

						// We were using the shield being thrown, immediately cancel attack to prevent turning while the shield floats
						if (_fsm.IsInState(TaskmasterState.ShieldThrow))
						{
							// Forcing recovery ends the throw right away, so the boss does not
							// keep turning while the shield floats.
							if (CurrentAttackPhase != AttackPhase.Recovery)
							{
								CurrentAttackPhase = AttackPhase.Recovery;
								if (CurrentAttack != null)
									PlayAnimation(CurrentAttack.AnimNormal.AnimRecovery.ID, false);
							}
						}
						// Shieldless
						else if (_fsm.IsInState(TaskmasterState.Shieldless))
						{
							_fsm.ChangeState(States.Idle);
						}
					}
					break;
			}
		}

		#endregion
		#region Damage
		public override bool Hurt(int damage)
		{
			// The recall fires only once per flight, because a non-zero RecallAngleOffset blocks
			// it on later hits.
			bool success = base.Hurt(damage);

			// If we were hit, check if there's a flying shield projectile that needs to be recalled
			if (success && HasDamageAuthority && _shieldEquipped == false)
			{
				if (_thrownShield != null && 
					_thrownShield.WasDeflected == false && 
					_thrownShield.IsDropped == false && 
					_thrownShield.RecallAngleOffset == 0)
				{
					// Randomize left or right
					_thrownShield.RecallAngleOffset = ((ParisMath.GetRandom() < 0.5 ? -1 : 1) * (float)Math.PI) / 32;

					// Recall
					_thrownShield.Recall();

					// Sending multipe messages isn't that reliable, so send single, permanent message
					SendMessage(_thrownShield, (int)DamageInfoEx.MessageTypes.ProjectileSetRecallOffset, new FloatNetworkMessageExtraInfo(_thrownShield.RecallAngleOffset), true, true);
				}
			}

			return success;
		}
		#endregion

		#region Logic
		/// <summary>
		/// Called from the Idle and Roaming updates; returns true after switching to
		/// MoveToStartAction toward the shield, so the caller skips its base state logic for that
		/// frame.
		/// </summary>
		public bool UpdateShieldRecovery(float deltaTime)
		{
			if (HasAuthority)
			{
				if (_recoverShieldScanTimer > 0)
				{
					_recoverShieldScanTimer -= deltaTime;
				}

				// Example: at a distance of 20 the squared distance is 400, below 576, so the boss
				// goes as soon as it is grounded, even with delay time left.
				if (HasDroppedShield)
				{
					// Check for nearby drop
					bool quickGrab = Vector2.DistanceSquared(_thrownShield.Position2D, Position2D) < RecoverShieldQuickGrabDistance * RecoverShieldQuickGrabDistance;
					
					// While a countdown is present, scan close by
					if (IsOnGround && (_recoverShieldDelayTimer <= 0 || quickGrab))
					{
						_recoverShieldScanTimer = RECOVER_SHIELD_SCAN_DURATION;
						// Once at the shield, the move action ends in Idle; the pick-up itself
						// comes from the ProjectileShieldRecovery message.
						_moveToStartActionNextState = (byte)States.Idle;
						_moveToStartActionDestination = _thrownShield.Position2D;
						_fsm.ChangeState(States.MoveToStartAction);
						return true;
					}
				}
			}
			return false;
		}
		#endregion

		#region Combat
		public override bool CanAutoBlockAttack(GameObject2d attacker, int? attackBoxIndex, DamageInfoEx dmg, int? vulnerabilityBoxIndex)
		{
			// Shield-breaker hits are never auto-blocked, and neither are hits taken while hurt or
			// knocked down.
			return IsShieldProtected() && dmg.IsShieldBreaker == false && IsInStateHurt == false && IsInStateKnockdown == false;
		}

		public override void OnAttackBlock(DamageInfoEx attackInfo, AttackResult attackResult)
		{
			// Shield block reaction
			if (_fsm.IsInState(States.BlockReaction) == false && IsStateAttackState((EnemyState)_fsm.CurrentState) == false)
			{
				_shieldBashReactionReady = true;

				// Check for new attacks right away
				_selectNextAttackCheckTimer = 0;
				_attackCooldownTimer = 0;
				_attackQuickRangedCheckTimer = 0;

				// Face 
				Face(attackResult.Instigator);

				// Grounded shield bash
				_fsm.ChangeState(States.BlockReaction);
			}

			base.OnAttackBlock(attackInfo, attackResult);
		}

		protected override void StateIdle(StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
				case StateStep.Update:
					if (UpdateShieldRecovery(deltaTime))
						return;
					break;
			}
			base.StateIdle(stateStep, deltaTime);
		}

		protected override void StateRoaming(StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
				case StateStep.Update:
					if (UpdateShieldRecovery(deltaTime))
						return;
					break;
			}
			base.StateRoaming(stateStep, deltaTime);
		}
		#endregion

		#region Attacks
		public override void StateJumpAttack(StateStep stateStep, float deltaTime)
		{
			// During the action phase the base jump-attack update is skipped, and recovery begins
			// only once the animation has finished and the body is falling.
			if (stateStep == StateStep.Update && CurrentAttackPhase == AttackPhase.Action)
			{
				// Check for animation end, and that we're descending
				if (Animator.Finished && BodyComponent.Displacement.Speed.Z < 0)
				{
					CurrentAttackPhase = AttackPhase.Recovery;
					PlayAttackAnimation(CurrentAttack, CurrentAttack.AnimNormal.AnimRecovery.ID);
				}
			}
			else
			{
				base.StateJumpAttack(stateStep, deltaTime);
			}
		}

		protected void StateShieldThrow(StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
				case StateStep.Start:
					// Cleared on entry, so only a drop during this throw sends FinishAttack to
					// Idle.
					_shieldDeflected = false;

					// Fixup
					if (_thrownShield != null)
						_fsm.ChangeState(States.Idle);

					SetShieldEquipped(false);
					HasArmor = true;
					// Shieldless's Start step does not reset _localTimer, so its timeout continues
					// from the time counted here in the action and recovery phases.
					_localTimer = 0;
					break;

				case StateStep.Update:
					if (CurrentAttackPhase == AttackPhase.Action || CurrentAttackPhase == AttackPhase.Recovery)
					{
						_localTimer += deltaTime;
					}

					// Armor ends during action phase
					if (CurrentAttackPhase == AttackPhase.Action && HasArmor)
						HasArmor = false;
					break;

				case StateStep.End:

					// Full state end?
					if (_thrownShield == null)                    
						SetShieldEquipped(true);

					break;
			}

			// Base state handling
			BaseStateAttack(stateStep, deltaTime);
		}

		protected void StateShieldless(StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
				case StateStep.Start:
					// Gravity only, with no horizontal motion, so the boss stands still (or falls)
					// while waiting for the shield.
					BodyComponent.Displacement.Acceleration = Vector3.UnitZ * GameSettings.Singleton.GravityAcceleration;
					BodyComponent.Displacement.Speed = Vector3.UnitZ * GameSettings.Singleton.GravityMaxSpeed;
					BodyComponent.Displacement.MaxSpeed = Vector3.UnitZ * GameSettings.Singleton.GravityMaxSpeed;
					PlayAnimation(IdleAnimName, false);
					break;

				case StateStep.Update:
					_localTimer += deltaTime;
					// At the default of 3 s the boss gives up waiting and returns to Idle; the
					// deflect and recovery messages can end the state earlier.
					if (_localTimer >= ShieldTossWaitShieldlessTimeout)
					{
						// Go back to normal
						_fsm.ChangeState(States.Idle);
					}
					break;
			}
		}

		/// <summary>
		/// Shared body of the catch and pick-up states; callers play their own animation first, so
		/// the timeout read here is that animation's duration.
		/// </summary>
		protected void BaseStatePickUpShield(StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
				case StateStep.Start:
					HasArmor = true;
					BodyComponent.Displacement.Acceleration = Vector3.UnitZ * GameSettings.Singleton.GravityAcceleration;
					BodyComponent.Displacement.Speed = Vector3.UnitZ * GameSettings.Singleton.GravityMaxSpeed;
					BodyComponent.Displacement.MaxSpeed = Vector3.UnitZ * GameSettings.Singleton.GravityMaxSpeed;

					_localTimer = Animator.CurrentAnimationDuration;              // Timeout
					// Equipping at Start means the shield protects again as soon as the catch or
					// pick-up begins.
					SetShieldEquipped(true);                    // We just caught the projectile shield, equip it
					break;

				case StateStep.Update:
					_localTimer -= deltaTime;
					if (_localTimer <= 0)
					{
						// Go back to normal
						_fsm.ChangeState(States.Idle);
					}
					break;

				case StateStep.End:
					// Leaving the state always applies a normal attack cooldown and drops the
					// temporary armor.
					ApplyNormalAttackCooldown();
					HasArmor = false;
					break;
			}
		}

		protected void StateShieldPickup(StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
				case StateStep.Start:
					// Runs before BaseStatePickUpShield so the pick-up animation's duration
					// becomes the timeout.
					PlayAnimation(ShieldPickUpAnim.ID, false);
					break;
			}
			BaseStatePickUpShield(stateStep, deltaTime);
		}

		protected void StateShieldCatch(StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
				case StateStep.Start:
					// Played before the shared logic for the same reason as in StateShieldPickup.
					PlayAnimation(ShieldCatchAnim.ID, false);
					break;
			}
			BaseStatePickUpShield(stateStep, deltaTime);
		}
		#endregion
	}
}
