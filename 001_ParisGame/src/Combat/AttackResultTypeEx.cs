/*
 * Extended attack result kinds; numbering starts at 2, and Custom is last at 10.
 */
namespace Paris.Game.Combat
{
    public enum AttackResultTypeEx
    {
        Knockdown = 2,
        Armored = 3,
        Blocked = 4,
        Parried = 5,
        ReinforcementBroken = 6,
        FallInHole = 7,
        GrabAttempt = 8,
        Dodged = 9,
        Custom = 10
    }
}
