// Stand-in for the game engine: what a hit did to its victim, as AttackResult.Result values: damaged
// (a plain hit), damaged and sent flying (a knockdown), or immune to the reaction (armored, the damage
// may still be done). Knockdown and Armored are the game's values (AttackResultTypeEx).
namespace Paris.Engine.Damage
{
    public enum DamageResult : byte
    {
        Damaged = AttackResult.Hit,
        DamagedButStillInAir = 2,
        Immune = 3
    }
}
