using Microsoft.Xna.Framework;

namespace Paris.Game.Attacks
{
    /// <summary>
    /// An attack delivered by a projectile: the projectile to spawn and how it moves.
    /// </summary>
    public class ProjectileAttackStats : AttackStats
    {
        public string ProjectilePath { get; set; }
        public int ProjectilePoolSize { get; set; }
        public Vector3 Speed { get; set; }
        public Vector3 MaxSpeed { get; set; }
        public Vector3 Acceleration { get; set; }
        public bool IsProjectileDirFromMaxSpeed { get; set; }
        public bool ApplyGameGravityAndMaxSpeed { get; set; }
        public float GravityFactor { get; set; } = 1;
        public int Reach { get; set; }
        public bool CanFriendlyFire { get; set; }
        public bool CanHurtOwner { get; set; }
        public bool ReuseDamageID { get; set; }
    }
}
