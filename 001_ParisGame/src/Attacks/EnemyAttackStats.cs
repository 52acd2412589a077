namespace Paris.Game.Attacks
{
    /// <summary>
    /// An enemy's melee attack: targeting on start and grab settings.
    /// </summary>
    public class EnemyAttackStats : MeleeAttackStats
    {
        public bool ShouldFaceTarget { get; set; } = true;
        public bool ShouldChangeTargetOnStart { get; set; }
        public bool CanInitiateGrab { get; set; }
        public float MinimumGrabDuration { get; set; }
    }
}
