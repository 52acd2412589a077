/*
 * Outcome of an attack choice: Ok, or a reason it was refused, such as cooldown, chance, range,
 * depth, target, flight or attack-direction limits.
 */
namespace Paris.Game.Data
{
    public enum AttackChoiceResult
    {
        Ok = 0,
        Cooldown = 1,
        NoChance = 2,
        NotValidReaction = 3,
        AttackerInffuficientHP = 4,
        NoTarget = 5,
        OutsideDepth = 6,
        OutOfRange = 7,
        RequiresFlight = 8,
        RequiresGround = 9,
        CantAttackUp = 10,
        CantAttackStraight = 11,
        CantAttackDown = 12,
        TargetAlreadyInGrab = 13,
        ExcludedByChanceModifier = 14,

        // Other names the enemy code uses for Ok.
        None = Ok,
        Valid = Ok
    }
}
