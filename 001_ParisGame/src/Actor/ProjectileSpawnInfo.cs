using Paris.Game.Attacks;

namespace Paris.Game.Actor
{
    /// <summary>
    /// Where a shot of an attack comes from: the launching attack, which of its shots this is, its
    /// projectile step and attack, the anchor it leaves from and the animation index.
    /// </summary>
    public class ProjectileSpawnInfo
    {
        public MeleeAttackStats LauncherAttack { get; set; }

        public int ShotIndex { get; set; }

        public ProjectileAttackStep ProjectileStep { get; set; }

        public ProjectileAttackStats ProjectileAttack { get; set; }

        public string AnchorName { get; set; }

        public int AnimIndex { get; set; }
    }
}
