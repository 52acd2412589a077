using Microsoft.Xna.Framework;
using Paris.Game.Attacks;

namespace Paris.Game.Actor
{
    public class EnemyEvasive : Enemy
    {
        #region Properties

        /// <summary>
        /// Evasive enemies should not mind going in the direction they're facing, since they're made to be able to evade at any position.
        /// </summary>
        public override bool UseSeekDestinationAngleThresholdAbort => false;

        #endregion Properties

        #region Methods

		protected override bool ShouldBeFlying()
		{
			// With no target or no attack, the enemy stays airborne regardless of base rules.
			if(Target == null || CurrentAttack == null)
				return true;

			return base.ShouldBeFlying();
		}

		private Vector3? _cachedProjectileDirection;

		public override Vector3 GetProjectileSpawnDirection(ProjectileSpawnInfo projectileSpawnInfo)
		{
			var setDirection = base.GetProjectileSpawnDirection(projectileSpawnInfo);
			if(!UseProjectileDirectionSettings)
				return setDirection;

			// The first call of an attack fixes the direction, so every projectile of that attack
			// shares it.
			if (_cachedProjectileDirection.HasValue)
				return _cachedProjectileDirection.Value;

			_cachedProjectileDirection = GetBestAngleForProjectile(projectileSpawnInfo, setDirection);
			return _cachedProjectileDirection.Value;
		}

		/// <summary>
		/// Clearing the cache before the base call means the next attack computes a fresh
		/// direction.
		/// </summary>
		protected override void FinishAttack()
		{
			_cachedProjectileDirection = null;
			base.FinishAttack();
		}

		#endregion Methods
	}
}
