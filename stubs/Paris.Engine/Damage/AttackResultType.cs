// Stand-in for the game engine: the result values of an attack (AttackResult.Result), under the names the boss files use.
// The engine's own values are 0 (no hit) and 1 (hurt); the game's Paris.Game.Combat.AttackResultTypeEx starts at 2.
// A name with a game value carries it (Knockdown 2, Blocked 4, Grabbed = GrabAttempt 8, Dodge = Dodged 9).
// Finishblow is the knockdown blow (Annihilus: the boss then kneels, through GetUp when it fell);
// MilestoneHurt / MilestoneBlocked are a plain hurt / block (Thanos: a hurt while vulnerable, a blocked hit).
namespace Paris.Engine.Damage
{
    public static class AttackResultType
    {
        public const int NoHit = AttackResult.NoHitValue;
        public const int Hurt = AttackResult.Hit;
        public const int Knockdown = 2;
        public const int Blocked = AttackResult.Blocked;
        public const int Grabbed = 8;
        public const int Dodge = 9;
        public const int Finishblow = Knockdown;
        public const int MilestoneHurt = Hurt;
        public const int MilestoneBlocked = Blocked;
    }
}
