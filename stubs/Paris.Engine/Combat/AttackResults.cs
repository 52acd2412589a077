// Stand-in for the game engine: names of attack results, as AttackResult.Result values.
using Paris.Engine.Damage;

namespace Paris.Engine.Combat
{
    public enum AttackResults
    {
        DAMAGE = AttackResult.Hit,
        BLOCK = AttackResult.Blocked
    }
}
