/*
 * Rocket's player behaviour covers grenades, aimed special shots and a booster effect. Power
 * attacks swap their projectile for a weighted random grenade, and a short history stops one
 * grenade repeating too often. Special-attack shots are aimed from animation anchor points, which
 * are spread into a planar sweep. A double jump attaches a pooled booster effect, kept across Jump
 * and Fall and swapped for a detached copy near the jump peak or on leaving the air states.
 * Killing with the air finisher while the passive is unlocked sets a flag that the next grenade
 * roll uses to apply the nuke chance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.Xna.Framework;
using Paris.Engine.Attributes;
using Paris.Engine.FSM;
using Paris.Engine.Graphics;
using Paris.Engine.Helper;
using Paris.Engine.Scene;
using Paris.Game.Attacks;
using Paris.Game.System.Attacks;
using Paris.Game.Data;

namespace Paris.Game.Actor
{
	public class RocketRacoon : Player
	{
		/// <summary>The player states Rocket's code names: the two in-air states (the rocket booster stays on between them) and the air attack.</summary>
		protected enum State
		{
			/// <summary>
			/// Names for base player states, used to test _fsm.NextState and the current state.
			/// </summary>
			InAir1 = (int)PlayerState.Jump,
			InAir2 = (int)PlayerState.Fall,
			AirAttack = (int)PlayerState.AirAttack
		}

		#region CONSTRUCTOR
		/// <summary>
		/// One weighted entry for the random grenade roll.
		/// </summary>
		public class RocketRacoonGrenadeSettings : ICloneable
		{
			public override string ToString()
			{
				return string.Format("{0} (Chance = {1})", Projectile, Chance);
			}

			public object Clone()
			{
				var val = (RocketRacoonGrenadeSettings)MemberwiseClone();
				// MemberwiseClone would leave both copies sharing one Projectile, so it is cloned
				// separately.
				val.Projectile = (DerivedAttackID<ProjectileAttackStats>)Projectile.Clone();
				return val;
			}

			public DerivedAttackID<ProjectileAttackStats> Projectile { get; set; } = new DerivedAttackID<ProjectileAttackStats>();

			/// <summary>
			/// Relative weight. With weights 100 and 50, the first is rolled about twice as often.
			/// </summary>
			public int Chance { get; set; } = 100;

		}
		#endregion CONSTRUCTOR
		
		#region GAME OBJECT ATTRIBUTES

		[GameObjectAttributes]
		[Category("Player")]
		[Description("Offset of the central reference point used for angling the shots for Rocket's machine gun frenzy, so they aim away from center.")]
		public float SpecialAttackCenterOffsetFromPivotZ { get; set; } = 32.0f;
		
		[GameObjectAttributes]
		[Category("Player")]
		[Description("Scale of the shot angle in Y.")]
		public float SpecialAttackAngleScaleY { get; set; } = 0.3f;

		[GameObjectAttributes]
		[Category("Player")]
		[Description("Scale of the shot angle in Z.")]
		public float SpecialAttackAngleScaleZ { get; set; } = 0.12f;

		[GameObjectAttributes]
		[Category("Player")]
		[Description("Max angle step in Z, used to control the vertical variance on special attack shots.")]
		public float SpecialAttackMaximumAngleDivisorZ { get; set; } = 16f;

		[GameObjectAttributes]
		[Category("Player")]
		[Description("List of grenades to throw from the Random Grenade power attack")]
		public List<RocketRacoonGrenadeSettings> Grenades { get; set; } = new List<RocketRacoonGrenadeSettings>();
		
		/// <summary>
		/// A roll is rejected if the grenade already appears more than once in the history.
		/// Example: with history A, B, A, rolling A is thrown away and rolled again.
		/// </summary>
		private int GRENADE_MAX_REPEATS = 1;
		private int GRENADE_HISTORY_SIZE = 3;
		/// <summary>
		/// Last GRENADE_HISTORY_SIZE grenades, oldest first. Trimmed in NextRandomGrenade and
		/// cleared by Reset.
		/// </summary>
		private List<RocketRacoonGrenadeSettings> _grenadeHistory = new List<RocketRacoonGrenadeSettings>();

		[GameObjectAttributes]
		[Category("Player")]
		[Description("Rocket to spawn when jumping into the air.")]
		[ActorPath("FX", typeof(ParticleFX))]
		public string RocketFXAttachedPath { get; set; } = "FX\\RocketRacoonRocketAttached";

		[GameObjectAttributes]
		[Category("Player")]
		[Description("Rocket to spawn when jumping into the air.")]
		[ActorPath("FX", typeof(ParticleFX))]
		public string RocketFXDetachedPath { get; set; } = "FX\\RocketRacoonRocketDetached";

		[GameObjectAttributes]
		[Category("Passive Ability")]
		[Description("Chance of the next grenade being a nuke when the Tinkerer passive ability has been triggered.")]
		public int TinkererNukeGrenadeChance { get; set; } = 7;

		#endregion GAME OBJECT ATTRIBUTES
		
		#region ATTRIBUTES
		
		private int _grenadeCheat;

		private ParticleFX _rocketFX;

		/// <summary>
		/// Set in OnAttackOutcome and cleared by the next NextRandomGrenade call or Reset.
		/// </summary>
		bool _increaseNukeChanceOnNextGrenade;
		
		protected override void AddStates()
		{
			base.AddStates();
		}

		#endregion ATTRIBUTES

		#region METHODS

		public override void Init()
		{
			base.Init();
			
			// Create rocket fx object pools
			GameObjectPoolManager.Singleton.AddPool(RocketFXAttachedPath, 8);
			GameObjectPoolManager.Singleton.AddPool(RocketFXDetachedPath, 8);
		}

		public override void Deactivate()
		{
			base.Deactivate();
		}

		public override void Reset()
		{
			base.Reset();
			
			// Clears per-life state so grenade history and the pending nuke bonus don't carry
			// over.
			_grenadeHistory.Clear();

			_grenadeCheat = 0;
			_rocketFX = null;
			_increaseNukeChanceOnNextGrenade = false;
		}

		public override void Uninit()
		{
			base.Uninit();

			_rocketFX = null;
		}

		public override void Tick(float deltaTime)
		{
			base.Tick(deltaTime);
		}

		public override Vector3 GetProjectileSpawnDirection(ProjectileSpawnInfo projectileSpawnInfo)
		{
			Vector2 anchorPoint;
			// Only special-attack shots whose anchor is found in the current animation take this
			// path. Anchor Y is read as height and flipped to the facing side. The anchor is
			// shifted down by the center offset and turned into an angle pair.
			if (projectileSpawnInfo.LauncherAttack == _specialAttack && Animator.TryGetAnchorPointByName(projectileSpawnInfo.AnchorName, out anchorPoint))
			{
				// learn from our mistakes, Special attack anchors are y-up because they were duplicated rather than redone in 3D
				// Project to XY, since we're using left-right planar angles rather than radial angles
				var anchorPoint3d = ParisMath.Vector3FromAnglePair(ParisMath.GetAnglePair(ParisMath.InvertFacing(new Vector3(anchorPoint.X, 0, -anchorPoint.Y), IsFacingRight) - SpecialAttackCenterOffsetFromPivotZ * Vector3.UnitZ));

				// sweep back and forth across max angle, vary that a bit
				float maxAngleLength = MathHelper.Pi * (SpecialAttackMaximumAngleDivisorZ > 0 ? (1.0f / SpecialAttackMaximumAngleDivisorZ) : 0.5f);
				// Both angles come from the Z angle and are capped at pi divided by the divisor,
				// or pi/2 when it is not positive. Example: divisor 16 caps at about 0.196, so
				// Z=0.5 gives Y=-0.15 and Z=0.06. Y always takes the opposite sign to Z.
				anchorPoint3d.Y = -Math.Sign(anchorPoint3d.Z) * Math.Abs(Math.Min(anchorPoint3d.Z * SpecialAttackAngleScaleY, maxAngleLength));
				anchorPoint3d.Z = Math.Sign(anchorPoint3d.Z) * Math.Abs(Math.Min(anchorPoint3d.Z * SpecialAttackAngleScaleZ, maxAngleLength));

				// A zero vector stays zero instead of producing NaN.
				anchorPoint3d = ParisMath.NormalizedOrZero(anchorPoint3d);
				return anchorPoint3d;
			}
			// In all other cases we don't bother including the offset from the pivot, they diverge very quickly
			return base.GetProjectileSpawnDirection(projectileSpawnInfo);
		}

		protected RocketRacoonGrenadeSettings NextRandomGrenade()
		{
			var grenades = Grenades;
			// Negative weights count as zero in the total.
			var totalWeight = grenades.Select((x) => Math.Max(x.Chance, 0)).Sum();

			// Increase total weight for a nuke chance
			if (_increaseNukeChanceOnNextGrenade)
			{
				_increaseNukeChanceOnNextGrenade = false;

				// The last Grenades entry is treated as the nuke. Example: weights 100, 100, 20
				// with TinkererNukeGrenadeChance 7 give a total of 207, so only rolls above 200
				// can reach the nuke.
				var nukeGrenade = grenades.Last();
				totalWeight -= nukeGrenade.Chance;
				totalWeight += TinkererNukeGrenadeChance;
			}

			RocketRacoonGrenadeSettings selection = null;
			// When rolling overshoots the list, the result falls back to the last entry. The loop
			// repeats until the repeat rule passes, which holds only while more than one grenade can
			// be rolled.
			while (selection == null)
			{
				var val = ParisMath.GetRandom(0, totalWeight);
				foreach (var item in grenades)
				{
					val -= item.Chance;
					// Subtracting weights in order picks the first entry whose running sum reaches
					// the roll.
					if (val <= 0)
					{
						selection = item;
						break;
					}
				}
				if (selection == null)
				{
					selection = grenades.Last();
				}

				// Check it hasn't been thrown recently
				if (grenades.Count((x) => x.Chance > 0) > 1 && _grenadeHistory.Count((x) => x == selection) > GRENADE_MAX_REPEATS)
				{
					selection = null;
					continue;
				}
			}
			
			if (selection != null)
			{
				// Adds the accepted grenade, then drops the oldest once the history exceeds three.
				_grenadeHistory.Add(selection);
				if (_grenadeHistory.Count > GRENADE_HISTORY_SIZE)
				{
					_grenadeHistory.RemoveAt(0);
				}
			}
			return selection;
		}

		protected override Projectile ShootProjectileAttack(ProjectileSpawnInfo projectileSpawnInfo)
		{
			// Only power attacks get a grenade. Other shots keep their own projectile.
			if (_powerAttacks.Contains(projectileSpawnInfo.LauncherAttack))
			{
				// Swap out the spawned projectile for a random one
				var grenade = NextRandomGrenade();
				if (grenade != null)
				{
					// The projectile attack is replaced before the base call spawns it.
					projectileSpawnInfo.ProjectileAttack = grenade.Projectile.GetAttack();
				}
			}
			return base.ShootProjectileAttack(projectileSpawnInfo);
		}

		protected override void DoDoubleJump()
		{
			base.DoDoubleJump();
			
			// Only the double jump shows the booster.
			SpawnRocketBooster();
		}

		protected void SpawnRocketBooster()
		{
			_rocketFX = (ParticleFX)GameObjectPoolManager.Singleton.SpawnObject(RocketFXAttachedPath, Position);
			// The effect is linked to the character, kept from auto-scrolling and given the
			// character's flip.
			_rocketFX.Link = this;
			_rocketFX.CanAutoScroll = false;
			_rocketFX.HorizontalFlipped = HorizontalFlipped;
		}

		protected void UpdateRocketBooster(float deltaTime)
		{
			// Keeps the flip in step while the character turns in the air.
			if (_rocketFX != null && _rocketFX.Active)
			{
				_rocketFX.HorizontalFlipped = HorizontalFlipped;
			}

			// Detaches once vertical speed drops below the jump-peak threshold, that is, near the
			// top of the jump.
			if (BodyComponent.Displacement.Speed.Z < GameSettings.Singleton.JumpPeakRequiredSpeed && _rocketFX != null && _rocketFX.Active)
			{
				DetachRocketBooster();
			}
		}

		protected void DetachRocketBooster()
		{
			if (_rocketFX == null)
			{
				return;
			}

			// The attached effect is switched off and a detached one starts at its last position
			// and flip.
			_rocketFX.Active = false;
			var fx = (ParticleFX)GameObjectPoolManager.Singleton.SpawnObject(RocketFXDetachedPath, _rocketFX.Position);
			fx.HorizontalFlipped = _rocketFX.HorizontalFlipped;
			fx.ForceStart();
			// Clearing the field makes later detach and update calls do nothing until the next
			// double jump.
			_rocketFX = null;
		}

		public override void OnAttackOutcome(global::Paris.Engine.Damage.AttackResult attackResult, int attackBoxIndex, int vulnerabilityBoxIndex)
		{
			base.OnAttackOutcome(attackResult, attackBoxIndex, vulnerabilityBoxIndex);

			// Requires an unlocked passive, a victim killed by this hit, the AirAttack state and
			// the current attack being the character's finisher.
			if (IsPassiveUnlocked && attackResult.VictimHasJustDied &&
				_fsm.IsInState((byte)State.AirAttack) && CurrentAttack != null && CurrentAttack.ID == CurrentCharacterInfo.AttackFinisher.ID)
			{
				_increaseNukeChanceOnNextGrenade = true;

				OnPassiveAbilityInstantlyUsed();
			}
		}
		
		public override void StateJump(StateStep stateStep, float deltaTime)
		{
			base.StateJump(stateStep, deltaTime);

			switch (stateStep)
			{
				case StateStep.Update:
					UpdateRocketBooster(deltaTime);
					break;
				case StateStep.End:
					// Moving between Jump and Fall keeps the booster. Any other next state removes
					// it.
					if (_fsm.NextState != (int)State.InAir1 && _fsm.NextState != (int)State.InAir2)
					{
						DetachRocketBooster();
					}
					break;
			}
		}

		public override void StateFall(StateStep stateStep, float deltaTime)
		{
			base.StateFall(stateStep, deltaTime);

			switch (stateStep)
			{
				case StateStep.Update:
					UpdateRocketBooster(deltaTime);
					break;
				case StateStep.End:
					if (_fsm.NextState != (int)State.InAir1 && _fsm.NextState != (int)State.InAir2)
					{
						DetachRocketBooster();
					}
					break;
			}
		}

		#endregion METHODS
	}
}
