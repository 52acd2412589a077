/*
 * Runs a boss that switches between a noncorporeal form, which ignores attacks and flickers its
 * alpha, and a vulnerable corporeal form. A hit from the magnets' shockwave attack makes it
 * vulnerable and stunned. Once enough damage lands while it is vulnerable, it hops next to a
 * magnet and raises its shield, becoming noncorporeal again. Each special move starts with a hop:
 * the pending attack or state is stored and started in FinishHop when the hop lands. Below set HP
 * ratios it hops to a magnet and destroys it. Decisions run only with authority; vulnerability
 * reaches other peers through SyncState messages and game-sync packets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Effects;
using Paris.Engine.Types;
using Paris.Engine.Attributes;
using Paris.Engine.Combat;
using Paris.Engine.Damage;
using Paris.Engine.FSM;
using Paris.Engine.Graphics;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Helper;
using Paris.Engine.Messaging;

using Paris.Game.Attacks;
using Paris.Game.Combat;
using Paris.Game.Damage;
using Paris.Game.Data;
using Paris.Game.System;
using Paris.Game.System.Attacks;

namespace Paris.Game.Actor
{
	/// <summary>
	/// Keeps its own list of the scene's magnets, which serve as targets for shield-up, energy-rush
	/// and generator-break positions; broken magnets are removed from this list until Reset
	/// rebuilds it.
	/// </summary>
	public class Klaw : Boss
	{
		protected const string CATEGORY_BOSS_KLAW = "Boss - Klaw";

		/// <summary>
		/// State IDs passed to _fsm as Byte casts; AddStates registers the four handlers in the
		/// same order as these values, Stunned through GeneratorBreak.
		/// </summary>
		protected enum KlawState
		{
			Stunned = 34,
			ShieldUp = 35,
			EnergyRush = 36,
			GeneratorBreak = 37,
			Count = 38,
			Custom = Count,
		}

		/// <summary>The attack states under the names this file uses: the enemy's melee (00) and ranged (01) attacks and Klaw's energy rush (09).</summary>
		protected new enum EnemyAttackState
		{
			Attack00 = Enemy.EnemyAttackState.AttackMelee,
			Attack01 = Enemy.EnemyAttackState.AttackRanged,
			Attack09 = KlawAttackState.EnergyRush,
		}

		/// <summary>
		/// GetAttackStateNames adds this enum's names, and GetStateByEnemyAttackState maps attack
		/// index 9 to KlawState.EnergyRush.
		/// </summary>
		protected enum KlawAttackState
		{
			EnergyRush = 9,
		}

		/// <summary>
		/// Values written to Animator.CurrentAnimationTextureID to switch between the vulnerable
		/// and noncorporeal looks.
		/// </summary>
		protected enum KlawTextureSwap
		{
			Corporeal = 0,
			Noncorporeal = 1,
		}

		/// <summary>
		/// While true, Tick alternates the animator alpha between NonVulnerableAlpha1 and
		/// NonVulnerableAlpha2.
		/// </summary>
		private bool _shouldAlphaFlicker = true;
		private List<Magnet> _magnets = new List<Magnet>();
		/// <summary>
		/// Counts frames from 1 up to NonVulnerableFramesLoop, then returns to 0.
		/// </summary>
		private Int32 _alphaFrameCounter;


		#region Attributes

		/// <summary>
		/// With the default 2, frames 1–2 use NonVulnerableAlpha1 and frames 3–4 use
		/// NonVulnerableAlpha2, after which the cycle restarts.
		/// </summary>
		[GameObjectAttributes]
		[global::System.ComponentModel.Category(CATEGORY_BOSS_KLAW)]
		[global::System.ComponentModel.Description("How much frame should it take to update alpha when noncorporel?")]
		public Int32 NonVulnerableAlphaSwitchFrames { get; set; } = 2;
	

		[GameObjectAttributes]
		[global::System.ComponentModel.Category(CATEGORY_BOSS_KLAW)]
		[global::System.ComponentModel.Description("First alpha value when noncorporel")]
		public Single NonVulnerableAlpha1 { get; set; } = 0.66f;

		
		[GameObjectAttributes]
		[global::System.ComponentModel.Category(CATEGORY_BOSS_KLAW)]
		[global::System.ComponentModel.Description("Second alpha value when noncorporel")]
		public Single NonVulnerableAlpha2 { get; set; } = 0.33f;


		[GameObjectAttributes]
		[global::System.ComponentModel.Category(CATEGORY_BOSS_KLAW)]
		public Single StunnedDuration { get; set; } = 4f;


		/// <summary>
		/// Compared with the damage summed while vulnerable; once reached, FinishHurt or
		/// FinishAttack starts the jump to shield up.
		/// </summary>
		[GameObjectAttributes]
		[global::System.ComponentModel.Category(CATEGORY_BOSS_KLAW)]
		public Single VulnerableDamageThreshold { get; set; } = 100f;


		[GameObjectAttributes]
		[global::System.ComponentModel.Category(CATEGORY_BOSS_KLAW)]
		[global::System.ComponentModel.Description("Flash anim when hit by Magnet and going stunned")]
		public Color StunnedTintedColor { get; set; } = Color.White;


		[GameObjectAttributes]
		[global::System.ComponentModel.Category(CATEGORY_BOSS_KLAW)]
		public AnimationID ShieldUpAnimation { get; set; } = new AnimationID();


		[GameObjectAttributes]
		[global::System.ComponentModel.Category(CATEGORY_BOSS_KLAW)]
		[global::System.ComponentModel.Description("Attack used by Klaw to break Magnets")]
		public AttackID GeneratorBreakAttack { get; set; } = new AttackID();


		/// <summary>
		/// Subtracted from the chosen magnet's Y in StartGeneratorBreak, so Klaw lands that far
		/// above the magnet.
		/// </summary>
		[GameObjectAttributes]
		[global::System.ComponentModel.Category(CATEGORY_BOSS_KLAW)]
		[global::System.ComponentModel.Description("X coordinate offset for MagnetBreak position based on chosen magnet's position")]
		public Int32 MagnetBreakPosOffsetY { get; set; } = 10;


		/// <summary>
		/// StateIdle starts the first generator break once HPRatio is at or below this value.
		/// </summary>
		[GameObjectAttributes]
		[global::System.ComponentModel.Category(CATEGORY_BOSS_KLAW)]
		public Single MagnetFirstBreakHPRatio { get; set; } = 0.3f;


		/// <summary>
		/// StateIdle starts another generator break once HPRatio is at or below this value and the
		/// second break has not yet happened.
		/// </summary>
		[GameObjectAttributes]
		[global::System.ComponentModel.Category(CATEGORY_BOSS_KLAW)]
		public Single MagnetSecondBreakHPRatio { get; set; } = 0.1f;


		/// <summary>
		/// Squared in CloseMagnetDetectionDistanceSquared, which GetValidMagnet uses to skip
		/// magnets too near Klaw.
		/// </summary>
		[GameObjectAttributes]
		[global::System.ComponentModel.Category(CATEGORY_BOSS_KLAW)]
		public Single CloseMagnetDetectionDistance { get; set; } = 30f;


		/// <summary>
		/// ApplyAttackDirect compares an incoming attack against this one to decide whether Klaw
		/// turns vulnerable and stunned.
		/// </summary>
		[GameObjectAttributes]
		[global::System.ComponentModel.Category(CATEGORY_BOSS_KLAW)]
		[global::System.ComponentModel.Description("Attacks done by magnet that can put Klaw in physical form")]
		public DerivedAttackID<MeleeAttackStats> MagnetShockwaveAttack { get; set; } = new DerivedAttackID<MeleeAttackStats>();


		[GameObjectAttributes]
		[global::System.ComponentModel.Category(CATEGORY_BOSS_KLAW)]
		public Single JumpVerticalSpeed { get; set; } = 250f;


		[GameObjectAttributes]
		[global::System.ComponentModel.Category(CATEGORY_BOSS_KLAW)]
		[global::System.ComponentModel.Description("Duration in seconds to wait after a jump")]
		public Single JumpEndWait { get; set; } = 0.1f;


		[GameObjectAttributes]
		[global::System.ComponentModel.Category(CATEGORY_BOSS_KLAW)]
		[global::System.ComponentModel.Description("Amount of Summoned projectiles for EnergyRush wave")]
		public Int32 EnergyRushProjectileCount { get; set; } = 6;


		/// <summary>
		/// Divided by EnergyRushProjectileCount to get the spawn spacing: 0.8 / 6 ≈ 0.133 s between
		/// projectiles.
		/// </summary>
		[GameObjectAttributes]
		[global::System.ComponentModel.Category(CATEGORY_BOSS_KLAW)]
		[global::System.ComponentModel.Description("Duration of attack between first and last projectile spawn (capped by attack anim duration)")]
		public Single EnergyRushSpawnDuration { get; set; } = 0.8f;


		/// <summary>
		/// The sign is flipped so the offset always moves the position from the magnet toward
		/// AttackPositionCenter on Y.
		/// </summary>
		[GameObjectAttributes]
		[global::System.ComponentModel.Category(CATEGORY_BOSS_KLAW)]
		[global::System.ComponentModel.Description("Y coordinate offset for EnergyRush Attack position based on chosen magnet's position")]
		public Single EnergyRushPosOffsetY { get; set; } = 10f;


		[GameObjectAttributes]
		[global::System.ComponentModel.Category(CATEGORY_BOSS_KLAW)]
		[global::System.ComponentModel.Description("X coordinate offset for ShieldUp position based on chosen magnet's position")]
		public Single ShieldUpPosOffsetX { get; set; } = 0f;


		[GameObjectAttributes]
		[global::System.ComponentModel.Category(CATEGORY_BOSS_KLAW)]
		[global::System.ComponentModel.Description("X coordinate offset for EnergyRush Attack position based on chosen magnet's position")]
		public Single EnergyRushPosOffsetX { get; set; } = 0f;


		[GameObjectAttributes]
		[global::System.ComponentModel.Category(CATEGORY_BOSS_KLAW)]
		[global::System.ComponentModel.Description("X coordinate offset for EnergyRush projectile spawn position")]
		public Single EnergyRushProjPosOffsetX { get; set; } = 100f;


		/// <summary>
		/// The sign is flipped so the offset always points from the magnet toward
		/// AttackPositionCenter on Y.
		/// </summary>
		[GameObjectAttributes]
		[global::System.ComponentModel.Category(CATEGORY_BOSS_KLAW)]
		[global::System.ComponentModel.Description("Y coordinate offset for ShieldUp position based on chosen magnet's position")]
		public Single ShieldUpPosOffsetY { get; set; } = 10f;
		#endregion

		/// <summary>
		/// With authority, set true by a magnet shockwave hit and false when StateShieldUp starts;
		/// other peers receive it from SyncState or ReadPacket.
		/// </summary>
		public Boolean IsVulnerable { get; set; }

		/// <summary>
		/// Length of one full flicker cycle: both alpha phases together.
		/// </summary>
		public Int32 NonVulnerableFramesLoop { get { return 2 * NonVulnerableAlphaSwitchFrames; } }

		public Single CloseMagnetDetectionDistanceSquared { get { return CloseMagnetDetectionDistance * CloseMagnetDetectionDistance; } }

		/// <summary>
		/// Grudge on hurt end is disabled while stunned, so the stun runs on its own timer.
		/// </summary>
		protected override Boolean CanGrudgeOnHurtEnd { get { return !_fsm.IsInState((Byte)KlawState.Stunned); } }

		public override Boolean CanCurrentlyBeGrabbed { get { return base.CanCurrentlyBeGrabbed && IsVulnerable; } }

		public override Boolean ShouldIgnoreWebPull { get { return !IsVulnerable; } }

		/// <summary>
		/// Set in order by CheckForBrokenMagnet: the first dead magnet sets the first flag, and any
		/// later one sets the second.
		/// </summary>
		private Boolean _hasBrokenFirstMagnet = false;
		private Boolean _hasBrokenSecondMagnet = false;

		/// <summary>
		/// Chosen in StartGeneratorBreak, killed on the "MagnetBreak" animation message, then
		/// cleared by CheckForBrokenMagnet once it is dead.
		/// </summary>
		private Magnet _toBreakMagnet = null;

		private Byte _hopNextState = 0; // 0 is none
		/// <summary>
		/// Attack to start once the current hop lands; FinishHop starts it through the base
		/// StartEnemyAttack.
		/// </summary>
		private EnemyAttackSettings _hopNextAttack = null;

		private Vector2 _energyRushPosition;
		private Vector2 _jumpTargetPosition;
		/// <summary>
		/// Set by StateEnergyRush when the animation finishes in Phase2; Tick keeps calling
		/// LaunchEnergyRushWave until every projectile has spawned.
		/// </summary>
		private Boolean _doLaunchEnergyRush = false;
		private Single _energyRushSpawnTimeDiff;
		private Single _energyRushSpawnTimeCounter;
		private Int32 _energyRushSpawnCounter;
		private ProjectileAttackStats _energyRushProjectile;
		private Vector3 _energyRushProjDirection;

		/// <summary>
		/// Counted down in Tick and in StateStunned; StateStunned sets a fresh duration only when
		/// it is zero.
		/// </summary>
		private Single _stunnedTimer;
		private Single _vulnerableDamageCounter;

		private TintedFlashAnimation _stunnedHurtFlash;


		/// <summary>
		/// Gives ShieldUpAnimation the animator, applies the starting vulnerability look, builds
		/// the stun flash, and collects the scene's magnets when a scene exists.
		/// </summary>
		public override void Init()
		{
			base.Init();

			ShieldUpAnimation.Source = Animator;

			UpdateVulnerability();

			_stunnedHurtFlash = TintedFlashAnimation.CreateLerp(Paris.Engine.Graphics.Shaders.TintedFlashMode.MultiplyColor, StunnedTintedColor, Color.Transparent, 0, 0.2f, 0);

			if(Scene != null)
			{
				_magnets.Clear(); // Just to make sure nothing's in there from the editor
				foreach(GameObject2d go in Scene.GetGameObjectsOfType<Magnet>())
				{
					if(go is Magnet magnet)
						_magnets.Add(magnet);
				}
			}
		}

		/// <summary>
		/// Restores the fight's starting state: rebuilds the magnet list so broken magnets return,
		/// clears the break flags, pending hop data and energy-rush progress, and goes back to
		/// noncorporeal.
		/// </summary>
		public override void Reset()
		{
			base.Reset();

			_magnets.Clear();
			foreach (GameObject2d go in Scene.GetGameObjectsOfType<Magnet>())
			{
				if (go is Magnet magnet)
					_magnets.Add(magnet);
			}

			_shouldAlphaFlicker = true;

			_hasBrokenFirstMagnet = false;
			_hasBrokenSecondMagnet = false;
			_toBreakMagnet = null;

			_energyRushPosition = new Vector2();
			_jumpTargetPosition = new Vector2();

			_hopNextState = 0;
			_hopNextAttack = null;

			_doLaunchEnergyRush = false;
			_energyRushSpawnTimeDiff = 0;
			_energyRushSpawnTimeCounter = 0;
			_energyRushSpawnCounter = 0;
			_energyRushProjectile = null;
			_energyRushProjDirection = new Vector3();

			_stunnedTimer = 0;
			_vulnerableDamageCounter = 0;

			IsVulnerable = false;

			UpdateVulnerability();
		}

		/// <summary>
		/// Subscribing to SyncState lets ProcessMessage receive the vulnerability changes that the
		/// authority sends.
		/// </summary>
		protected override void AddMessageLinks()
		{
			base.AddMessageLinks();

			LinkMessage(MessageType.SyncState);
		}

		protected override void AddStates()
		{
			base.AddStates();

			_fsm.AddState(new State(StateStunned));
			_fsm.AddState(new State(StateShieldUp));
			_fsm.AddState(new State(StateEnergyRush));
			_fsm.AddState(new State(StateGeneratorBreak));
		}

		/// <summary>
		/// Appends IsVulnerable after the base data, only for game sync; ReadPacket reads it back
		/// at the same point.
		/// </summary>
		public override void WritePacket(BinaryWriter packetWriter, Boolean forGameSync)
		{
			base.WritePacket(packetWriter, forGameSync);

			if (forGameSync)
				packetWriter.Write(IsVulnerable);
		}

		/// <summary>
		/// When the packet says not vulnerable, this resets the damage counter and sets the
		/// noncorporeal texture and flicker directly instead of calling UpdateVulnerability.
		/// </summary>
		public override Boolean ReadPacket(BinaryReader packetReader, Boolean forGameSync)
		{
			Boolean success = base.ReadPacket(packetReader, forGameSync);

			if (forGameSync)
			{
				IsVulnerable = packetReader.ReadBoolean();

				if (IsVulnerable)
				{
					UpdateVulnerability();
				}
				else
				{
					_vulnerableDamageCounter = 0;
					if(Animator.CurrentAnimationTextureID != (Int32)Klaw.KlawTextureSwap.Noncorporeal)
						Animator.CurrentAnimationTextureID = (Int32)KlawTextureSwap.Noncorporeal;
					if(!_shouldAlphaFlicker)
						_shouldAlphaFlicker = true;
				}
			}

			return success;
		}

		/// <summary>
		/// Vulnerable: full alpha, corporeal texture, no flicker. Otherwise: noncorporeal texture
		/// with flicker on, and Tick then sets the alpha.
		/// </summary>
		public void UpdateVulnerability()
		{
			if (IsVulnerable)
			{
				Animator.AnimColor = Animator.AnimColor.WithAlpha(1);
				Animator.CurrentAnimationTextureID = (Int32)KlawTextureSwap.Corporeal;
				_shouldAlphaFlicker = false;
			}
			else
			{
				Animator.CurrentAnimationTextureID = (Int32)KlawTextureSwap.Noncorporeal;
				_shouldAlphaFlicker = true;
			}
		}

		/// <summary>
		/// While noncorporeal outside ShieldUp, the first block restores the noncorporeal look if
		/// anything changed it. ShieldUp is skipped so the corporeal look stays until its animation
		/// sends "TextureSwap" or finishes.
		/// </summary>
		public override void Tick(Single deltaTime)
		{
			if(!IsVulnerable && !_fsm.IsInState((Byte)KlawState.ShieldUp))
			{
				if(!_shouldAlphaFlicker || Animator.CurrentAnimationTextureID != (Int32)KlawTextureSwap.Noncorporeal)
				{
					UpdateVulnerability();
				}
			}

			if (_shouldAlphaFlicker)
			{
				_alphaFrameCounter++;

				// Clamping keeps alpha values from the editor within 0 to 1.
				Single alpha = _alphaFrameCounter <= NonVulnerableAlphaSwitchFrames ? NonVulnerableAlpha1 : NonVulnerableAlpha2;
				alpha = ParisMath.Clamp(alpha, new Range(0, 1));
				Animator.AnimColor = Animator.AnimColor.WithAlpha(alpha);

				if (_alphaFrameCounter >= NonVulnerableFramesLoop)
					_alphaFrameCounter = 0;
			}

			if(_stunnedTimer > 0)
			{
				_stunnedTimer -= deltaTime;
			}

			// Only the authority spawns energy-rush projectiles.
			if(HasAuthority)
			{
				if(_doLaunchEnergyRush)
				{
					LaunchEnergyRushWave(deltaTime);
				}
			}

			base.Tick(deltaTime);
		}

		/// <summary>
		/// "TextureSwap" switches to the noncorporeal look partway through an animation.
		/// "MagnetBreak" kills the targeted magnet on the authority.
		/// </summary>
		public override void AnimationStringMessageReceived(Animator2d animator, String messageName)
		{
			base.AnimationStringMessageReceived(animator, messageName);

			if (messageName == "TextureSwap")
			{
				Animator.CurrentAnimationTextureID = (Int32)KlawTextureSwap.Noncorporeal;
				_shouldAlphaFlicker = true;
			}
			else if (messageName == "MagnetBreak")
			{
				if (HasAuthority)
				{
					if (_toBreakMagnet != null)
					{
						_toBreakMagnet.Kill();
					}
				}
			}
		}

		/// <summary>
		/// A SyncState value of 1 makes a peer without authority vulnerable and puts it into
		/// Stunned, matching the authority's shockwave handling. Any other value only clears the
		/// damage counter; Tick then applies the noncorporeal look.
		/// </summary>
		public override void ProcessMessage(ParisObject sender, Int32 messageType, MessageExtraInfo param)
		{
			base.ProcessMessage(sender, messageType, param);

			if (messageType == MessageType.SyncState)
			{
				if (HasAuthority)
					return;

				IntNetworkMessageExtraInfo info = (IntNetworkMessageExtraInfo)param;

				IsVulnerable = info.Value == 1;

				if (IsVulnerable)
				{
					UpdateVulnerability();
					if (!_fsm.IsInState((Byte)KlawState.Stunned))
					{
						_fsm.ChangeState((Byte)KlawState.Stunned);
					}
				}
				else
				{
					_vulnerableDamageCounter = 0;
				}
			}
		}

		/// <summary>
		/// Adds EnergyRush to the states treated as attack states.
		/// </summary>
		protected override Boolean IsStateAttackState(EnemyState state)
		{
			if (state == (EnemyState)KlawState.EnergyRush)
				return true;
			return base.IsStateAttackState(state);
		}

		public override List<String> GetAttackStateNames()
		{
			List<String> toReturn = base.GetAttackStateNames();
			GetAttackStateNamesAddStates(toReturn, typeof(KlawAttackState));
			return toReturn;
		}

		/// <summary>
		/// With authority, each of the three handled attacks starts with a hop, and FinishHop
		/// starts the stored attack when it lands. Melee hops to the seek destination, or attacks
		/// at once if there is none. Ranged hops to the far side's X: from left of center it goes
		/// to AttackPositionTopRight.X, at the target's Y. EnergyRush hops beside a random magnet
		/// that is not too close.
		/// </summary>
		protected override Boolean StartEnemyAttack(EnemyAttackSettings atk)
		{
			if (HasAuthority)
			{
				if (atk.EnemyAttackState.Index == (Byte)EnemyAttackState.Attack00)
				{
					if (!_movementComponent.HasSeekDestination)
						return base.StartEnemyAttack(atk);

					Vector2 dest = _movementComponent.SeekDestination.Value;
					_jumpTargetPosition = new Vector2(dest.X, dest.Y);
					_hopNextAttack = atk;
					StartHop(FindValidHopDestination(_jumpTargetPosition), true, 1.5f);
					return true;
				}
				else if (atk.EnemyAttackState.Index == (Byte)EnemyAttackState.Attack01)
				{
					Single xDest = Position.X < AttackPositionCenter.X ? AttackPositionTopRight.X : AttackPositionTopLeft.X;
					_jumpTargetPosition = new Vector2(xDest, Target.Position.Y);
					_hopNextAttack = atk;
					StartHop(FindValidHopDestination(_jumpTargetPosition), true, 1.5f);
					return true;
				}
				else if (atk.EnemyAttackState.Index == (Byte)KlawAttackState.EnergyRush)
				{
					Magnet usingMagnet = GetValidMagnet(true);

					// Example: center Y 100, magnet Y 140 and offset 10 give y = 130, so the
					// position moves from the magnet toward the center.
					Single yOffset = usingMagnet.Position2D.Y > AttackPositionCenter.Y ? -EnergyRushPosOffsetY : EnergyRushPosOffsetY;
					Single y = usingMagnet.Position2D.Y + yOffset;

					Single xOffset = usingMagnet.Position2D.X > AttackPositionCenter.X ? -EnergyRushPosOffsetX : EnergyRushPosOffsetX;
					Single x = usingMagnet.Position2D.X + xOffset;

					_energyRushPosition = new Vector2(x,y);
					_jumpTargetPosition = _energyRushPosition;

					_hopNextAttack = atk;

					// Cleared so that no earlier wave keeps spawning while the hop is in the air.
					_doLaunchEnergyRush = false;

					StartHop(FindValidHopDestination(_jumpTargetPosition), true, 1.5f);
					return true;
				}
			}

			return base.StartEnemyAttack(atk);
		}
		/// <summary>
		/// Maps attack index 9 to the EnergyRush state; other indices go to the base mapping.
		/// </summary>
		protected override Byte GetStateByEnemyAttackState(Byte state)
		{
			if(state == (Byte)EnemyAttackState.Attack09)
			{
				return (Byte)KlawState.EnergyRush;
			}
			return base.GetStateByEnemyAttackState(state);
		}

		/// <summary>
		/// Damage counts toward the shield-up threshold only when the base reports a hurt and Klaw
		/// is vulnerable.
		/// </summary>
		public override Boolean Hurt(Int32 damage)
		{
			Boolean wasHurt = base.Hurt(damage);

			if(wasHurt && IsVulnerable)
			{
				_vulnerableDamageCounter += damage;
			}

			return wasHurt;
		}

		/// <summary>
		/// Direct damage always counts toward the threshold while vulnerable.
		/// </summary>
		public override void HurtDirect(Int32 damage)
		{
			base.HurtDirect(damage);

			if(IsVulnerable)
			{
				_vulnerableDamageCounter += damage;
			}
		}

		/// <summary>
		/// With authority, reaching the threshold replaces the normal hurt recovery with the jump
		/// to shield up.
		/// </summary>
		protected override void FinishHurt()
		{
			if(HasAuthority && IsVulnerable && _vulnerableDamageCounter >= VulnerableDamageThreshold)
			{
				StartJumpAndShieldUp();
			}
			else
			{
				base.FinishHurt();
			}
		}

		/// <summary>
		/// The same threshold check runs after an attack, so damage taken during an attack also
		/// triggers the shield up.
		/// </summary>
		protected override void FinishAttack()
		{
			base.FinishAttack();

			if(HasAuthority && IsVulnerable && _vulnerableDamageCounter >= VulnerableDamageThreshold)
			{
				StartJumpAndShieldUp();
			}
		}

		protected override void ProcessAttackResult(AttackResult attackResult, AttackResultProcessType processType)
		{
			// The state is saved before the base call, which may change it.
			Byte previousF = _fsm.CurrentState;

			base.ProcessAttackResult(attackResult, processType);

			// In case we are on Hop, hob override put us back, but on result, we return to Idle, so force after
			if(attackResult.Result == AttackResultType.Grabbed && previousF == (Byte)KlawState.Stunned)
			{
				_fsm.ChangeState((Byte)KlawState.Stunned);
			}
		}

		/// <summary>
		/// Branch order matters. A hop started by the base for an attack, with the state unchanged,
		/// ends that attack. Otherwise a stored attack starts, then a stored state (ShieldUp or
		/// GeneratorBreak), and Idle is the fallback.
		/// </summary>
		protected override void FinishHop()
		{
			if(HasAuthority && !_fsm.HasChanged && _hasStartedNextAttackHop)
			{
				FinishAttack();
			}
			else if(HasAuthority && _hopNextAttack != null)
			{
				// Calls the base version so the override does not start another hop.
				base.StartEnemyAttack(_hopNextAttack);
				_hopNextAttack = null;
			}
			else if(_hopNextState != 0)
			{
				_fsm.ChangeState(_hopNextState);
				_hopNextState = 0;
			}
			else
			{
				_fsm.ChangeState((Byte)EnemyState.Idle);
			}
				
		}

		/// <summary>
		/// While noncorporeal, all attacks are ignored. ApplyAttackDirect sets IsVulnerable before
		/// calling the base, so the magnet shockwave is handled with Klaw already vulnerable.
		/// </summary>
		protected override Boolean ShouldIgnoreAttack(DamageInfo dmg)
		{
			return base.ShouldIgnoreAttack(dmg) || !IsVulnerable;
		}

		/// <summary>
		/// With authority, the magnet shockwave attack makes Klaw vulnerable, syncs this, applies
		/// the hit, starts the stun flash and enters Stunned. Every other hit goes straight to the
		/// base.
		/// </summary>
		public override AttackResult ApplyAttackDirect(Vector3 origin, DamageInfo dmg, Int32 vulnerabilityBoxIndex = -1)
		{
			if(HasAuthority)
			{
				DamageInfoEx exInfo = dmg as DamageInfoEx;
				if(exInfo != null)
				{
					if(exInfo.Attack == MagnetShockwaveAttack.GetAttack<MeleeAttackStats>())
					{
						IsVulnerable = true;
						UpdateVulnerability();
						SendMessage(this, MessageType.SyncState, new IntNetworkMessageExtraInfo(IsVulnerable ? 1 : 0), true, true);

						AttackResult result = base.ApplyAttackDirect(origin, dmg, vulnerabilityBoxIndex);

						// Zeroing the timer makes StateStunned Start set a fresh duration.
						_stunnedTimer = 0;
						_tintedFlashFX.Start(_stunnedHurtFlash, TintedFlashLoopType.None);

						_fsm.ChangeState((Byte)KlawState.Stunned);
						return result;
					}
				}
			}
			return base.ApplyAttackDirect(origin, dmg, vulnerabilityBoxIndex);
		}

		/// <summary>
		/// Attacks are chosen only while on the ground, so a hop is never started in mid-air.
		/// </summary>
		public override Boolean SelectAttackState()
		{
			return IsOnGround && base.SelectAttackState();
		}

		/// <summary>
		/// Hops beside a magnet, with the offset toward the center, and stores ShieldUp as the
		/// state to enter when the hop lands.
		/// </summary>
		protected void StartJumpAndShieldUp()
		{
			Magnet usingMagnet = GetValidMagnet(true);
			
			Single yOffset = usingMagnet.Position2D.Y > AttackPositionCenter.Y ? -ShieldUpPosOffsetY : ShieldUpPosOffsetY;
			Single y = usingMagnet.Position2D.Y + yOffset;

			Single xOffset = usingMagnet.Position2D.X > AttackPositionCenter.X ? -ShieldUpPosOffsetX : ShieldUpPosOffsetX;
			Single x = usingMagnet.Position2D.X + xOffset;

			_jumpTargetPosition = new Vector2(x, y);

			_hopNextState = (Byte)KlawState.ShieldUp;

			StartHop(FindValidHopDestination(_jumpTargetPosition), true, 1.5f);
		}

		/// <summary>
		/// CheckForBrokenMagnet runs first, so a magnet killed by the previous break is removed and
		/// counted before a new target is picked.
		/// </summary>
		protected void StartGeneratorBreak()
		{
			CheckForBrokenMagnet();

			_toBreakMagnet = GetValidMagnet(true);

			_jumpTargetPosition = new Vector2(_toBreakMagnet.Position2D.X, _toBreakMagnet.Position2D.Y - MagnetBreakPosOffsetY);
			_hopNextState = (Byte)KlawState.GeneratorBreak;

			StartHop(FindValidHopDestination(_jumpTargetPosition), true, 1.5f);
		}

		/// <summary>
		/// Spawns at most one projectile per call, once elapsed time divided by the spacing reaches
		/// the number already spawned. With 6 projectiles and 0.133 s spacing, the first spawns on
		/// the first tick and the sixth at about 0.667 s. Each projectile spawns
		/// EnergyRushProjPosOffsetX further from the center than Klaw, at a random Y within the
		/// arena.
		/// </summary>
		protected void LaunchEnergyRushWave(Single deltaTime)
		{
			_energyRushSpawnTimeCounter += deltaTime;
			if(_energyRushSpawnTimeCounter/_energyRushSpawnTimeDiff >= _energyRushSpawnCounter && _energyRushSpawnCounter < EnergyRushProjectileCount)
			{
				_energyRushSpawnCounter++;

				Int32 xSign = _energyRushPosition.X > AttackPositionCenter.X ? 1 : -1;
				Single x = _energyRushPosition.X + xSign * EnergyRushProjPosOffsetX;
				Single y = ParisMath.GetRandom(AttackPositionTopLeft.Y, AttackPositionBottomLeft.Y);

				Projectile.Spawn(this, _energyRushProjectile, new Vector3(x,y,0), _energyRushProjDirection);
			}

			if(_energyRushSpawnCounter >= EnergyRushProjectileCount)
			{
				_doLaunchEnergyRush = false;
			}
		}

		/// <summary>
		/// Does nothing until the targeted magnet is dead. It then drops the magnet from the list
		/// and records a break.
		/// </summary>
		protected void CheckForBrokenMagnet()
		{
			if(_toBreakMagnet == null)
				return;

			if (_toBreakMagnet.IsDead)
			{
				_magnets.Remove(_toBreakMagnet);
				_toBreakMagnet = null;
				if(!_hasBrokenFirstMagnet)
				{
					_hasBrokenFirstMagnet = true;
				}
				else
				{
					_hasBrokenSecondMagnet = true;
				}
			}
		}

		/// <summary>
		/// Picks random magnets until one is at least CloseMagnetDetectionDistance away. If no
		/// magnet is that far, the first pick is accepted, so the loop cannot spin forever.
		/// </summary>
		private Magnet GetValidMagnet(Boolean excludeIfClose)
		{
			Magnet usingMagnet;
			excludeIfClose = excludeIfClose && _magnets.Any(m => Vector2.DistanceSquared(Position2D, m.Position2D) >= CloseMagnetDetectionDistanceSquared);
			do
			{
				Int32 magnetIndex = ParisMath.GetRandom(0, _magnets.Count - 1);
				usingMagnet = _magnets[magnetIndex];
			}
			while (excludeIfClose && Vector2.DistanceSquared(Position2D, usingMagnet.Position2D) < CloseMagnetDetectionDistanceSquared);
			return usingMagnet;
		}

		#region States

		/// <summary>
		/// Example: HPRatio 0.25 with no break yet starts the first break. At 0.08 after one break,
		/// the second starts. If both thresholds were crossed at once, the breaks happen on
		/// separate visits to Idle.
		/// </summary>
		protected override void StateIdle(StateStep stateStep, Single deltaTime)
		{
			switch (stateStep)
			{
				case StateStep.Update:
					{
						// Magnet destruction takes priority over next attack
						if (HasAuthority && ((HPRatio <= MagnetFirstBreakHPRatio && !_hasBrokenFirstMagnet) || (HPRatio <= MagnetSecondBreakHPRatio && !_hasBrokenSecondMagnet)))
						{
							StartGeneratorBreak();
						}

						if (HasAuthority && TryStartAttack(false))
						{
							SelectAttackState();
						}
						break;
					}
			}
			base.StateIdle(stateStep, deltaTime);
		}

		/// <summary>
		/// Start reads the attack's first projectile step, aims projectiles from Klaw's side toward
		/// the other side, and resets the spawn counters. Update arms the wave once the animation
		/// finishes in Phase2, and BaseStateAttack runs after both.
		/// </summary>
		protected void StateEnergyRush(StateStep stateStep, Single deltaTime)
		{
			switch (stateStep)
			{
				case StateStep.Start:
					{
						// Without a current attack there is nothing to play; Update then ends the
						// attack.
						if (CurrentAttack == null)
						{
							return;
						}
						PlayAnimation(CurrentAttack.AnimNormal.AnimStart.ID, false);

						_energyRushProjectile = CurrentAttack.ProjectileAttackSteps.First().ProjectileAttack;
						Int32 xSign = _energyRushPosition.X < AttackPositionCenter.X ? 1 : -1;
						_energyRushProjDirection = new Vector3(xSign, 0, 0);


						_energyRushSpawnTimeDiff = EnergyRushSpawnDuration / EnergyRushProjectileCount;
						_energyRushSpawnTimeCounter = 0;
						_energyRushSpawnCounter = 0;
						break;
					}
				case StateStep.Update:
					{
						if (CurrentAttack == null)
						{
							_wasStateInterrupted = false;
							FinishAttack();
							return;
						}

						if(Animator.Finished && CurrentAttackPhase == AttackPhase.Phase2 && HasAuthority)
						{
							_doLaunchEnergyRush = true;
						}
						break;
					}
			}

			BaseStateAttack(stateStep, deltaTime);
		}

		/// <summary>
		/// Start stops movement, leaving only the gravity cap, and plays the stagger. The stun
		/// lasts HurtDuration when a grudge reaction is available, otherwise StunnedDuration.
		/// Update waits while frozen, ends the hurt when the timer runs out, and keeps the stagger
		/// animation playing.
		/// </summary>
		protected void StateStunned(StateStep stateStep, Single deltaTime)
		{
			switch (stateStep)
			{
				case StateStep.Start:
					BodyComponent.Displacement.Speed = Vector3.Zero;
					BodyComponent.Displacement.MaxSpeed = new Vector3(0,0,GravityMaxSpeed);
					PlayAnimation(StaggerAnim.ID, false);
					PlayStaggerFX();
					StartNormalHit(false);
					if(_stunnedTimer == 0)
					{
						if (IsGrudgeReactionAvailable)
						{
							_stunnedTimer = HurtDuration;
						}
						else
						{
							_stunnedTimer = StunnedDuration;
						}
					}
					break;
				case StateStep.Update:
					UpdateNormalHit(deltaTime);

					if (IsFrozen)
						break; // breaks switch, not do the code afters

					_stunnedTimer -= deltaTime;
					if(_stunnedTimer <= 0)
					{
						FinishHurt();
					}

					// The stagger animation restarts if another animation took over, or if it
					// ended while stun time remains, so it loops for the whole stun.
					Boolean isLoopingStunLastFrame = Animator.CurrentAnimationID == StaggerAnim.GetAnimID() && Animator.Finished && _stunnedTimer > 0;
					if (Animator.CurrentAnimationID != StaggerAnim.GetAnimID() || isLoopingStunLastFrame)
					{
						PlayAnimation(StaggerAnim.ID, false);
					}

					break;
				case StateStep.Finish:
					StopNormalHit(false);
					// Zeroing the timer lets the next stun start with a fresh duration.
					_stunnedTimer = 0;
					break;
			}
		}

		/// <summary>
		/// Start clears vulnerability and the damage counter on the authority and syncs this. The
		/// look changes only when the animation finishes, and then the base FinishHurt runs, which
		/// skips this class's threshold check.
		/// </summary>
		protected void StateShieldUp(StateStep stateStep, Single deltaTime)
		{
			switch (stateStep)
			{
				case StateStep.Start:
					if (HasAuthority && IsVulnerable)
					{
						IsVulnerable = false;
						_vulnerableDamageCounter = 0;
						SendMessage(this, MessageType.SyncState, new IntNetworkMessageExtraInfo(IsVulnerable ? 1 : 0), true, true);
					}

					PlayAnimation(ShieldUpAnimation.ID, false);
					break;
				case StateStep.Update:

					if (Animator.Finished)
					{
						UpdateVulnerability();
						base.FinishHurt();
					}
					break;
			}
		}

		/// <summary>
		/// Start faces the target magnet and uses GeneratorBreakAttack as the current attack. The
		/// kill itself comes from the "MagnetBreak" animation message, and Finish records the
		/// broken magnet.
		/// </summary>
		protected void StateGeneratorBreak(StateStep stateStep, Single deltaTime)
		{
			switch (stateStep)
			{
				case StateStep.Start:
					TurnToFace(_toBreakMagnet);
					CurrentAttack = GeneratorBreakAttack.GetAttack<MeleeAttackStats>();
					break;
				case StateStep.Finish:
					CheckForBrokenMagnet();
					break;
			}
			BaseStateAttack(stateStep, deltaTime);
		}

		#endregion
	}
}
