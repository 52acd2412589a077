// Stand-in for the game engine: the outcome of an attack on a victim. Result is an int: the engine's
// own values are 0 (unaffected, no hit) and 1 (hit); the game's result values start at 2
// (Paris.Game.Combat.AttackResultTypeEx). The game's files name some outcomes in several ways; each
// name below is a constant of Result. Names that match a game value carry it (Knockdown 2, Blocked 4,
// Parried 5, GrabAttempt 8); outcomes with no game value are negative, so that they differ from all.
namespace Paris.Engine.Damage
{
    public class AttackResult
    {
        public const int NoHitValue = 0;
        public const int Hit = 1;
        public const int Blocked = 4;
        public const int RESULT_COLLIDE = Hit;
        public const int RESULT_BLOCK = Blocked;
        public const int Deflected = -3;
        public const int DeflectedLight = -4;
        public const int Grazed = -5;
        public const int Interrupted = -6;
        public const int Different = -7;

        public static class OutcomeType
        {
            public const int NoHit = NoHitValue;
            public const int Hit = AttackResult.Hit;
            public const int HeavyDamage = 2;
            public const int Blocked = AttackResult.Blocked;
            public const int CounteredStagger = 5;
            public const int Grabbed = 8;
            public const int Launched = -1;
            public const int CounteredKnockdown = -2;
        }

        public static class Outcome
        {
            public const int DirectHit = Hit;
        }

        public static class ResultType
        {
            public const int Hit = AttackResult.Hit;
            public const int DamageOverride = -8;
        }

        public static class BlockedResults
        {
            public const int Deflected = AttackResult.Deflected;
        }

        /// <summary>A new result of an attack that had no effect.</summary>
        public static AttackResult Unaffected
        {
            get { return new AttackResult { Result = NoHitValue }; }
        }

        public int Result { get; set; }

        public GameObject2d Victim { get; set; }

        public GameObject2d Instigator { get; set; }

        public DamageInfo DamageInfo { get; set; }

        public float DamageDone { get; set; }

        public bool DidDamage { get { return DamageDone > 0; } }

        public bool VictimHasJustDied { get; set; }
    }
}
