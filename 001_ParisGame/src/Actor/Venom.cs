/*
 * Defines a web-using player character whose web pull leads straight into a grab. When the passive
 * is unlocked and this is not the active player object, its tackle, throw and swinging kick are
 * swapped for passive versions. Its air throw flows into an added Stomp state: Stomp starts in
 * Startup, launches the body once the animation ends, switches to Recover on landing, and leaves
 * for RunLeave or FallLeave. Leaving the grab antic releases a held target unless that target is
 * moving into HurtTossedGrab. The achievement counter counts distinct enemy Ids until
 * AchievementComboRequirement is reached.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Paris.Engine.Attributes;
using Paris.Engine.Combat;
using Paris.Engine.FSM;
using Paris.Engine.Helper;
using Paris.Engine.Utilities;
using Paris.Game.Attacks;
using Paris.Game.Damage;
using Paris.Game.Data;
using System.ComponentModel;
using Paris.Engine.Achievements;

namespace Paris.Game.Actor
{
	public class Venom : WebUsingPlayer, IComboAchievementPlayer
	{
		#region State
		protected enum VenomState
		{
			// New States
			Stomp = PlayerStates.Count,

			/// <summary>
			/// Count is one past the last Venom state, and Custom equals it, so any further states
			/// can start there.
			/// </summary>
			Count,
			Custom = Count,
		}
		#endregion

		#region Categories
		protected const string CATEGORY_VENOM = "Venom";
		#endregion

		#region Attack Data

		#region Stomp
		/// <summary>
		/// These IDs are resolved through GetAttack when used (Stomp on each state entry, tackle on
		/// each call); only the passive swinging kick is cached in SetupAttacks.
		/// </summary>
		AttackID _stompAttack = new AttackID( "VenomStompAttack" );
		#endregion

		#region Tackle Passive
		AttackID _tackleAttackPassive = new AttackID("VenomPassiveTackle");
		#endregion

		#region Throw Passive
		AttackID _throwAttackPassive = new AttackID("VenomPassivePowerThrow1");
		#endregion

		#region Swinging Kick Passive
		AttackID _swingingKickAttackPassive = new AttackID("VenomPassiveSwingingKickAttack");
		#endregion

		/// <summary>
		/// Swinging kick passive attack
		/// </summary>
		MeleeAttackStats _swingingKickAttackPassiveStats;
		#endregion

		[GameObjectAttributes]
		[Category(CATEGORY_VENOM)]
		[Description( "Number of Enemies to hit with Enemy thrown by Smashing grab to unlock achievement" )]
		public int AchievementComboRequirement
		{
			get;
			set;
		} = 3;

		#region Properties
		/// <summary>
		/// The web pull result is the base grab antic rather than an attack state.
		/// </summary>
		protected override PlayerState WebPullResultState { get => PlayerState.GrabAntic; }

		List<Guid> _comboTargetHistory = new List<Guid>();

		int _achievementComboCounter;

		List<Guid> IComboAchievementPlayer.ComboTargetHistory => _comboTargetHistory;

		#endregion

		#region Methods

		#region Base Methods
		protected override void AddStates()
		{
			base.AddStates();

			_fsm.AddState( new State( StateStomp ) );
		}

		protected override void SetupAttacks()
		{
			base.SetupAttacks();

			// Cached once and asserted, so GetSwingingKickAttack can return it directly.
			_swingingKickAttackPassiveStats = _swingingKickAttackPassive.GetAttack<MeleeAttackStats>();
			Assert.Throw( _swingingKickAttackPassiveStats != null, "Invalid _swingingKickAttackPassive" );
		}

		/// <summary>
		/// The tackle, swinging kick and throw overrides all use the same test: the passive version
		/// applies only when the passive is unlocked and IsActivePlayerObject is false; otherwise
		/// the normal attack is used.
		/// </summary>
		protected override PlayerAttackStats GetTackleAttack()
		{
			if( IsPassiveUnlocked && !IsActivePlayerObject )
				return _tackleAttackPassive.GetAttack<PlayerAttackStats>();

			return base.GetTackleAttack();
		}

		public override MeleeAttackStats GetSwingingKickAttack()
		{
			if( IsPassiveUnlocked && !IsActivePlayerObject )
				return _swingingKickAttackPassiveStats;

			return SwingingKickAttack;
		}

		protected override AttackID GetThrowAttack()
		{
			if( IsPassiveUnlocked && !IsActivePlayerObject )
				return _throwAttackPassive;

			return base.GetThrowAttack();
		}

		/// <summary>
		/// Same distinct-enemy counting as a duplicate-guarded list: with the default requirement
		/// of 3, the third distinct enemy Id unlocks VenomSmashingGround.
		/// </summary>
		public void IncreaseAchievementCombo( Enemy target )
		{
			if( _comboTargetHistory.Contains( target.Id ) )
				return; // Already hit this enemy once

			_comboTargetHistory.Add( target.Id );

			++_achievementComboCounter;

			if( _achievementComboCounter >= AchievementComboRequirement )
				AchievementManager.Singleton.UnlockAchievement( (int) AchievementID.VenomSmashingGround, CurrentSave );
		}

		public void ResetAchievementCombo()
		{
			_achievementComboCounter = 0;

			_comboTargetHistory.Clear();
		}

		public override void StateGrabAntic( StateStep stateStep, float deltaTime )
		{
			base.StateGrabAntic( stateStep, deltaTime );

			switch( stateStep )
			{
			case StateStep.Enter:
			case StateStep.UpdateBeforePhysics:
			case StateStep.UpdateAfterPhysics:
			case StateStep.UpdateSendState:
				break;
			// On leaving, the grab target is released unless the next state is HurtTossedGrab; in
			// that case it is kept.
			case StateStep.Leave:
				// Clean up dangling grabees
				if( GrabTarget != null &&
					_fsm.NextState != (byte) ActorStates.Enemy.HurtTossedGrab ) // Awkward, there is no other way to check this inside the state code since it is not a state without external assistance
				{
					SetGrabTarget( null );
				}
				break;
			}
		}
		#endregion

		#region States

		#region Air Throw
		public override void StateAirThrow( StateStep stateStep, float deltaTime )
		{
			switch( stateStep )
			{
			case StateStep.Enter:
				// The air throw starts in its Startup phase, and the player cannot be hurt for the
				// whole state.
				StartAttack( CurrentCharacterInfo.AirThrowAttack.GetAttack<MeleeAttackStats>(), false, HomingDataType.Normal, true, AttackPhase.Startup );

				// Set the variables for the throw's attack phase
				CanBeHurt = false;

				// Add ground impact
				if( CurrentCharacterInfo.HasAirThrowGroundImpact )
				{
					// Earlier ground impact targets are cleared before the new impact is applied.
					ClearGroundImpactTargets();
					ApplyGroundImpact( GameSettings.Singleton.DiveKickGroundImpactReach, GameSettings.Singleton.DiveKickGroundImpactFreeze );
				}
				break;
			case StateStep.UpdateBeforePhysics:
				// Only the instance with authority moves on to Stomp, once the throw animation has
				// finished.
				if( Animator.Finished && HasAuthority )
					_fsm.ChangeState( (byte) VenomState.Stomp );
				break;
			// Restores vulnerability, stops the attack and releases any still-held target with
			// AttackerInterrupted.
			case StateStep.Leave:
				CanBeHurt = true;

				StopAttack();

				if( GrabTarget != null )
					StopGrab( StopGrabReason.AttackerInterrupted );
				break;
			}

			BaseStateAttack( stateStep, deltaTime, true );
		}
		#endregion

		#region Stomp
		/// <summary>
		/// Invulnerable from entry until leave. This method never sets the Active phase itself; its
		/// Active branch waits for CurrentAttackPhase to become Active.
		/// </summary>
		public void StateStomp( StateStep stateStep, float deltaTime )
		{
			switch( stateStep )
			{
			case StateStep.Enter:
				StartAttack( _stompAttack.GetAttack<MeleeAttackStats>( ), false, HomingDataType.Normal, true, AttackPhase.Startup );

				// Set the variables for the throw's attack phase
				CanBeHurt = false;
				break;
			// In Startup with the animation finished, the displacement is set on every update.
			// Horizontal speed is signed by facing: a speed of 4 facing left becomes -4, while
			// vertical speed and both decelerations come straight from the attack.
			case StateStep.UpdateBeforePhysics:
				// Once the character has started his attack and is in its attack phase, make him forward and downwards in preparation
				if( CurrentAttackPhase == AttackPhase.Startup &&
					CurrentAttack != null && Animator.Finished )
				{
					// Set speed
					BodyComponent.Displacement.Speed = new Vector3( CurrentAttack.HorizontalDisplacement.Speed * ( IsFacingRight ? 1 : -1 ), 0, CurrentAttack.VerticalDisplacement.Speed );
					// Set deceleration for how slow product will slow down
					BodyComponent.Displacement.Acceleration = new Vector3( CurrentAttack.HorizontalDisplacement.Deceleration, 0, CurrentAttack.VerticalDisplacement.Deceleration );
					// Max gravity speed
					BodyComponent.Displacement.MaxSpeed = new Vector3( 0, 0, GravityMaxSpeed );
				}
				// Once he hits the ground, re-calculate his physics and start recovery phase
				else if( CurrentAttackPhase == AttackPhase.Active &&
						 IsOnGround && CurrentAttack != null )
				{
					// Stop sliding
					BodyComponent.Displacement.Speed = Vector3.Zero;
					//Gravity
					BodyComponent.Displacement.MaxSpeed = new Vector3( 0, 0, GravityMaxSpeed );

					// Moves to nexts attack phase
					CurrentAttackPhase = AttackPhase.Recover;

					// Show current animation to signal current attack
					PlayAnimation( CurrentAttack.AnimNormal.AnimRecovery.ID );
				}
				// Return to normal once recovery phase is done
				else if( CurrentAttackPhase == AttackPhase.Recover &&
						 Animator.Finished )
				{
					// After recovery the player runs out if grounded, or falls out if still
					// airborne.
					if( IsOnGround )
					{
						_fsm.ChangeState( (byte) PlayerState.RunLeave );
					}
					else
					{
						_fsm.ChangeState( (byte) PlayerState.FallLeave );
					}
				}
				break;
			case StateStep.Leave:
				CanBeHurt = true;

				StopAttack();
				break;
			}

			// BaseStateAttack is skipped whenever CurrentAttack is null, except on Leave, which
			// always reaches it.
			if( CurrentAttack != null || stateStep == StateStep.Leave )
				BaseStateAttack( stateStep, deltaTime, true );
		}
		#endregion

		#endregion

		#endregion
	}
}
