/*
 * Adds a two-part follow-up to the power attack, triggered by the sword projectile it throws.
 * ShootProjectileAttack records the projectile and its offset from the character. When a
 * ProjectileHit message names that projectile, ProcessMessage stores the hit position and opens a
 * short window that Tick counts down. A power-attack press inside the window, seen in
 * CheckPowerAttack or during StatePowerAttack, goes through CanFollowUp into
 * FollowUpInPowerAttack. That state moves the character to the hit point and then hands over to
 * FollowUpOutPowerAttack. Parries also grant focus through the passive and deflect projectiles
 * that allow it, and spawned objects take the character's shader palette.
 */
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.FSM;
using Paris.Engine.Graphics;
using Paris.Engine.Helper;
using Paris.Game.Attacks;
using System.ComponentModel;
using Paris.Engine.Damage;
using Paris.Engine.GameObject;
using Paris.Engine.Messaging;
using Paris.Engine.Scene;
using Paris.Engine.Stats;
using Paris.Game.Data;
using Paris.Game.Damage;
using Paris.Game.Stats;

namespace Paris.Game.Actor
{
	public class PhylaVell : Player
	{
		/// <summary>
		/// The message kinds PhylaVell links, under the name it gives them.
		/// </summary>
		private static class MessagingManager
		{
			public enum MessageTypes
			{
				/// <summary>
				/// Takes the engine's ProjectileHit value, so the int given to LinkMessage and the
				/// one compared in ProcessMessage are the same.
				/// </summary>
				ProjectileHit = GameNetworkMessageType.ProjectileHit
			}
		}

		#region CONSTRUCTOR
		#endregion CONSTRUCTOR

		#region STATES

		protected enum PhylaVellState
		{
			/// <summary>
			/// Cast to byte for _fsm.ChangeState. AddStates registers the two handlers in this same
			/// order. Count is one past the last state, and Custom shares its value.
			/// </summary>
			FollowUpInPowerAttack = 41,
			FollowUpOutPowerAttack,
			Count,
			Custom = Count
		}
		
		#endregion STATES

		#region GAME OBJECT ATTRIBUTES
		
		[GameObjectAttributes]
		[Category("PhylaVell")]
		[Description("How much time player can trigger the Power Attack follow-up.")]
		public float FollowUpPowerAttackTriggerTime { get; set; } = 0.2f;

		[GameObjectAttributes]
		[Category("Passive Ability")]
		[Description("Amount of extra focus recovered when countering an attack with the Charged Attack.")]
		public int CosmicAbsorptionFocusBonus { get; set; } = 10;

		#endregion GAME OBJECT ATTRIBUTES

		#region ATTRIBUTES

		private AttackID _followUpPowerAttack = new AttackID("PhylaVellPowerAttack2");
		private AttackID _powerAttack3 = new AttackID("PhylaVellPowerAttack3");

		private SwordProjectile _swordProjectile;
		/// <summary>
		/// _projectileHitPosition is the projectile's position when its hit message arrived. The
		/// End step of FollowUpInPowerAttack subtracts _projectileSpawnOffset from it. Example:
		/// spawned 40 units right of the character and hit at X=300 puts the character at X=260.
		/// </summary>
		private Vector3 _projectileHitPosition;
		private Vector3 _projectileSpawnOffset;
		/// <summary>
		/// A follow-up is possible only while this is above zero. CanFollowUp sets it to zero when
		/// it uses it.
		/// </summary>
		private float _followUpPowerAttackTimer;

		#endregion ATTRIBUTES

		#region METHODS

		public override void Tick(float deltaTime)
		{
			if (_followUpPowerAttackTimer > 0f)
			{
				// May end slightly below zero, which is harmless because only the sign is tested.
				_followUpPowerAttackTimer -= deltaTime;
			}

			base.Tick(deltaTime);
		}

		protected override void AddStates()
		{
			base.AddStates();

			_fsm.AddState(new global::Paris.Engine.FSM.FSM.State(StateFollowUpInPowerAttack));
			_fsm.AddState(new global::Paris.Engine.FSM.FSM.State(StateFollowUpOutPowerAttack));
		}

		protected override void AddMessageLinks()
		{
			base.AddMessageLinks();

			// Subscribes to the hit messages that ProcessMessage checks against _swordProjectile.
			LinkMessage((int)MessagingManager.MessageTypes.ProjectileHit);
		}

		protected override Projectile ShootProjectileAttack(ProjectileSpawnInfo projectileSpawnInfo)
		{
			var spawnedObject = base.ShootProjectileAttack(projectileSpawnInfo);
			// The offset is measured right after spawning, so it is the launch offset and not
			// where the projectile travels.
			_projectileSpawnOffset = spawnedObject.Position - this.Position;
			// The direct cast requires every projectile this character shoots to be a
			// SwordProjectile. A later shot replaces the tracked one.
			_swordProjectile = (SwordProjectile)spawnedObject;
			return spawnedObject;
		}

		protected override bool CheckPowerAttack(bool inRecoveryOnly = false)
		{
			if (!IsActivePlayerObject)
			{
				return false;
			}

			// A buffered team swap blocks the power attack.
			if (IsBackBufferActive(ActionBackBuffers.TeamSwap, false))
			{
				return false;
			}

			if (CheckAttackInput(ActionBackBuffers.PowerAttack, inRecoveryOnly))
			{
				// The follow-up wins over a new power attack. CanFollowUp has already changed
				// state, so only true is returned here.
				if (CanFollowUp())
				{
					return true;
				}
				if (MaxAmmo > 0)
				{
					// Steps cycle through PowerAttackList. With step 4 and three attacks, index 1
					// is used. The ammo path uses TryStartPowerAttack, and the other path uses
					// plain TryStartAttack.
					if (TryStartPowerAttack(PowerAttackList[_currentPowerAttackStep % PowerAttackList.Count]))
					{
						_fsm.ChangeState(PowerAttackState);
						return true;
					}
				}
				else if (TryStartAttack(PowerAttackList[_currentPowerAttackStep % PowerAttackList.Count]))
				{
					_fsm.ChangeState(PowerAttackState);
					return true;
				}
			}
			return false;
		}

		public override void OnSpawnedObject(GameObject2d spawnedObj)
		{
			base.OnSpawnedObject(spawnedObj);

			// Animated objects with an indexed shader and particle effects are given the
			// character's current palette index, so effects match the costume.
			if (spawnedObj is IAnimatedGameObject)
			{
				if ((spawnedObj as IAnimatedGameObject).Animator.AnimationData.HasIndexedShader)
				{
					(spawnedObj as IAnimatedGameObject).Animator.CurrentShaderPaletteIndex = Animator.CurrentShaderPaletteIndex;
				}
			}
			else if (spawnedObj is ParticleFX)
			{
				(spawnedObj as ParticleFX).SetForcedShaderIndex(Animator.CurrentShaderPaletteIndex);
			}
		}

		public override void OnAttackParry(DamageInfoEx attackInfo, AttackResult attackResult)
		{
			if (IsPassiveUnlocked)
			{
				//Add focus
				CurrentHeroInfo.Energy += CosmicAbsorptionFocusBonus;

				OnPassiveAbilityInstantlyUsed();
			}

			// Deflection happens after the focus bonus and before the base parry handling.
			if (attackResult.Instigator is Projectile && (attackResult.Instigator as Projectile).CanBeDeflectedByParry)
			{
				(attackResult.Instigator as Projectile).Deflect(this, HasAuthority);
			}

			base.OnAttackParry(attackInfo, attackResult);
		}
		
		public override void ProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
		{
			base.ProcessMessage(sender, messageType, param);

			if (messageType == (int)MessagingManager.MessageTypes.ProjectileHit)
			{
				// Only a hit by the tracked projectile counts. Clearing the field means further
				// hit messages cannot reopen the window.
				if (_swordProjectile != null && (param as ProjectileHitExtraInfo).Projectile == _swordProjectile)
				{
					_projectileHitPosition = _swordProjectile.Position;
					_swordProjectile = null;
					_followUpPowerAttackTimer = FollowUpPowerAttackTriggerTime;
				}
			}
		}

		protected override void StateAirAttack(StateStep stateStep, float deltaTime)
		{
			base.StateAirAttack(stateStep, deltaTime);
			switch (stateStep)
			{
				case StateStep.Start:
					// Runs after the base Start step and cancels the current displacement speed.
					BodyComponent.Displacement.ResetSpeed();
					break;
			}
		}

		public override void StatePowerAttack(StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
				case StateStep.Start:
				case StateStep.Update:
					// A repeated press during Start or Update can switch into the follow-up. The
					// return value is ignored because CanFollowUp changes state itself. The base
					// handler still runs for this step.
					if (ShouldPowerAttack(true))
					{
						CanFollowUp();
					}
					break;
			}
			base.StatePowerAttack(stateStep, deltaTime);
		}
		
		protected bool CanFollowUp()
		{
			if (_followUpPowerAttackTimer > 0f)
			{
				_followUpPowerAttackTimer = 0f;
				// Zeroing the timer first means one window gives at most one follow-up.
				_fsm.ChangeState((byte)PhylaVellState.FollowUpInPowerAttack);
				return true;
			}
			return false;
		}

		protected virtual void StateFollowUpInPowerAttack(StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
				case StateStep.Start:
					CurrentAttack = (MeleeAttackStats)_followUpPowerAttack.GetAttack();
					PlayAnimation(CurrentAttack.AnimNormal.AnimStart.ID, false);
					break;
				case StateStep.Update:
					// Moves on to the third attack once the non-looping start animation finishes.
					if (Animator.Finished)
					{
						_fsm.ChangeState((byte)PhylaVellState.FollowUpOutPowerAttack);
					}
					break;
				case StateStep.End:
					if (HasAuthority)
					{
						// Only the side with authority teleports. Network prediction and blending
						// are reset on every side so the jump isn't smoothed.
						Position = _projectileHitPosition - _projectileSpawnOffset;
					}
					BodyComponent.ResetNetworkPredictAndBlendDisplacement();
					StopAttack(IsNextStateAnAttackState);
					// Returns early, so BaseStateAttack does not run for End in this state.
					return;
			}
			BaseStateAttack(stateStep, deltaTime);
		}
		
		protected virtual void StateFollowUpOutPowerAttack(StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
				case StateStep.Start:
					CurrentAttack = (MeleeAttackStats)_powerAttack3.GetAttack();
					PlayAnimation(CurrentAttack.AnimNormal.AnimStart.ID, false);
					// The power-attack stat is counted here, once per completed follow-up chain.
					StatsManagerBase.Singleton.IncrementStatForSave(CurrentSave, (int)GameStats.PowerAttack);
					break;
				case StateStep.End:
					// Update is left to BaseStateAttack, which runs after the switch.
					StopAttack(IsNextStateAnAttackState);
					break;
			}

			BaseStateAttack(stateStep, deltaTime);
		}

		#endregion METHODS
	}
}
