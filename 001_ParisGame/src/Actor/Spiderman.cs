/*
 * Defines a web-using player character whose web pull ends in its own attack state, whose swinging
 * kick can chain into more kicks or an air attack, and whose perfect dodges can refill web ammo.
 * An achievement counter tracks distinct enemies damaged during one swinging kick. Entering the
 * SwingingKick state resets it, OnAttackOutcome feeds damaging hits into it, and
 * IncreaseAchievementCombo unlocks the achievement once the count reaches
 * AchievementComboRequirement. SetupAttacks has to run before the delivered-attack state is
 * entered, because that state reads the attack stats cached there.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Paris.Engine.Attributes;
using Paris.Engine.Combat;
using Paris.Engine.Damage;
using Paris.Engine.FSM;
using Paris.Engine.Helper;
using Paris.Engine.Messaging;
using Paris.Engine.Player;
using Paris.Engine.Scene;
using Paris.Engine.Utilities;
using Paris.Game.Attacks;
using Paris.Game.Damage;
using Paris.Game.Effects;
using System.ComponentModel;
using Paris.Engine.Achievements;
using Paris.Game.Data;

namespace Paris.Game.Actor
{
	public class Spiderman : WebUsingPlayer, IComboAchievementPlayer
	{
		#region States
		protected new enum SpidermanState
		{
			/// <summary>
			/// Numbering starts at PlayerStates.Count, so the new state comes right after the base
			/// player states and does not clash with them when cast to PlayerState or byte.
			/// </summary>
			WebPullDeliveredAttack = PlayerStates.Count,

			Custom,
		}

		#region Categories
		protected new const string CATEGORY_SPIDERMAN = "Spiderman";
		#endregion

		#endregion

		#region Combat - Web Pull

		#region Spiderman
		[GameObjectAttributes]
		[Category( "Combat - Web Pull" )]
		[ConditionalPropertyAttribute( "Paris.Game.Actor.WebUsingPlayer.StaticCanWebPullFromHeavySwing", false, "WebPullDeliveredAttack" )]
		public AttackID WebPullDeliveredAttack { get; set; } = new AttackID( "PlayerWebPullDeliveredAttack" );
		#endregion
		PlayerAttackStats _webPullDeliveredAttack;
		#endregion
		#region Passive Ability
		[GameObjectAttributes]
		[Category( "Passive Ability" )]
		[Description("When checked, dodged projectiles count as a potential trigger for the passive ability.")]
		public bool ConvertDodgedProjectilesToPassive
		{
			get;
			set;
		} = true;

		protected override ShieldSetupType ShieldSetup => ShieldSetupType.PerfectDodger;
		#endregion

		[GameObjectAttributes]
		[Category( CATEGORY_SPIDERMAN )]
		[Description( "Number of Enemy to hit with a signle SwingingKick to unlock achievement" )]
		public int AchievementComboRequirement
		{
			get;
			set;
		} = 5;

		#region Properties
		/// <summary>
		/// The web pull hands over to this class's delivered-attack state instead of a base player
		/// state; the cast is valid because the enum continues past PlayerStates.Count.
		/// </summary>
		protected override PlayerState WebPullResultState => (PlayerState)SpidermanState.WebPullDeliveredAttack;

		List<Guid> _comboTargetHistory = new List<Guid>();

		int _achievementComboCounter;

		List<Guid> IComboAchievementPlayer.ComboTargetHistory => _comboTargetHistory;

		#endregion

		#region Methods

		#region Base Methods
		protected override void SetupAttacks()
		{
			base.SetupAttacks();

			// Resolved once and reused on every entry to StateWebPullDeliveredAttack; the assert
			// is only checked when web pull can activate.
			_webPullDeliveredAttack = WebPullDeliveredAttack.GetAttack<PlayerAttackStats>( );
			if( WebPullCanActivate )
				Assert.Throw( WebPullDeliveredAttack != null, "Invalid WebPullDeliveredAttack name: {0}", WebPullDeliveredAttack );
		}

		protected override void AddStates()
		{
			base.AddStates();

			_fsm.AddState( new State( StateWebPullDeliveredAttack ) );
		}

		// Added web swing kick
		protected override bool ShouldKickFollowUp()
		{
			// With attack input, another swinging kick is requested only while KickCount is under
			// WebSwingKickAmountLimit and the point WebSwingMinimumDistanceFromTopToStart above
			// the player lies inside the camera's screen zone. With a limit of 3 and KickCount 3,
			// an air attack is tried instead and the state moves to Jump. Under the limit but with
			// that point off screen, the method returns false without trying the air attack.
			if( ShouldAttack( ) )
			{
				if( _webSwing.KickCount < WebSwingKickAmountLimit )
				{
					Vector2 spawn = ParisMath.To2D( Position ) - WebSwingMinimumDistanceFromTopToStart * Vector2.UnitY;

					if( ParisMath.Contains( Scene2d.Active.CurrentCamera.GetScreenZone(), spawn ) )
					{
						_webSwing.RequestSwingingKick( );
						return true;
					}
				}
				else if( TryStartAttack( GetAirAttack( ) ) )
				{
					_fsm.ChangeState( (byte)PlayerState.Jump );
					return true;
				}
			}

			return false;

		}

		public override void OnAttackDodge( DamageInfoEx attackInfo, AttackResult attackResult )
		{
			// Ammo refills only on a perfect dodge with the passive unlocked; a dodged Projectile
			// counts only when ConvertDodgedProjectilesToPassive is set.
			if( IsPerfectDodge &&
				IsPassiveUnlocked &&
				(ConvertDodgedProjectilesToPassive ||
				 !(attackResult.Instigator is Projectile)) )
			{
				// Give web
				Ammo = MaxAmmo;
				// Send resolved message
				MessageSystem.Singleton.SendMessage( null, (byte)PlayerMessaging.WebReloadResolved, new PlayerMessageExtraInfo { PlayerInfo = PlayerInfo } );

				OnPassiveAbilityInstantlyUsed( );
			}
		}

		public void IncreaseAchievementCombo( Enemy target )
		{
			// Each enemy Id counts once per combo, so hitting the same enemy twice adds one. With
			// the default requirement of 5, the fifth distinct enemy unlocks the achievement, and
			// every later new enemy calls UnlockAchievement again because the counter stays at or
			// above the requirement.
			if( _comboTargetHistory.Contains( target.Id ) )
				return; // Already hit this enemy once

			_comboTargetHistory.Add( target.Id );

			++_achievementComboCounter;

			if( _achievementComboCounter >= AchievementComboRequirement )
				AchievementManager.Singleton.UnlockAchievement( (int) AchievementID.SpidermanSwingingKick, CurrentSave );
		}

		public void ResetAchievementCombo()
		{
			_achievementComboCounter = 0;

			_comboTargetHistory.Clear( );
		}

		public override void OnAttackOutcome( AttackResult attackResult, int attackBoxIndex, int vulnerabilityBoxIndex )
		{
			base.OnAttackOutcome( attackResult, attackBoxIndex, vulnerabilityBoxIndex );

			// Each enemy a swinging kick hurts counts toward the achievement.
			if( attackResult.DidDamage && attackResult.Victim is Enemy enemy && _fsm.IsInState( (byte)WebUsingPlayerState.SwingingKick ) )
				IncreaseAchievementCombo( enemy );
		}
		#endregion

		#region States
		public void StateWebPullDeliveredAttack( StateStep stateStep, float deltaTime )
		{
			switch( stateStep )
			{
			case StateStep.Enter:
				// Start web attack
				CurrentAttack = _webPullDeliveredAttack;
				break;
			case StateStep.UpdateBeforePhysics:
				// When a power attack takes over, return early so BaseStateAttack does not process
				// this step.
				if( CheckPowerAttack( false ) )
					return;
				break;
			}

			BaseStateAttack( stateStep, deltaTime, true );
		}

		public override void StateSwingingKick( StateStep stateStep, float deltaTime )
		{
			// Base handling runs first; entering clears the counter and history, so each new
			// swinging kick counts its enemies from zero.
			base.StateSwingingKick( stateStep, deltaTime );

			switch( stateStep )
			{
			case StateStep.Enter:
				ResetAchievementCombo( );
				break;
			case StateStep.UpdateBeforePhysics:
				// Called on each update before physics while the kick lasts.
				HandleJumpAttack( );
				break;
			case StateStep.Leave:
			case StateStep.UpdateAfterPhysics:
			case StateStep.UpdateSendState:
				break;
			}
		}
		#endregion
		#endregion
	}
}
