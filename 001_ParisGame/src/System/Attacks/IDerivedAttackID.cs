/*
 * Names an attack type, checks whether a given attack can be selected, and returns an AttackStats
 * for a given one.
 */
using Paris.Game.Attacks;

namespace Paris.Game.System.Attacks
{
    public interface IDerivedAttackID
    {
        global::System.Type AttackType { get; }

        bool CanSelectAttack(AttackStats attack);
        AttackStats GetAttack(AttackStats attack);
    }
}
