// Stand-in for the game engine: how the target of an attack responded, as a result value of AttackResult.Result.
namespace Paris.Engine.Damage
{
    public static class AttackResponse
    {
        /// <summary>The target took the hit as its victim (a plain hit).</summary>
        public const int Victim = AttackResult.Hit;
    }
}
