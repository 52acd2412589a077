/*
 * Byte IDs for ten combat ring slots: six attack slots from close to far on each side, then four
 * wait slots. Invalid uses 255, the byte maximum.
 */
namespace Paris.Game.Combat
{
    public enum CombatRingSlotID : byte
    {
        AttackSlotCloseLeft = 0,
        AttackSlotCloseRight = 1,
        AttackSlotMediumLeft = 2,
        AttackSlotMediumRight = 3,
        AttackSlotFarLeft = 4,
        AttackSlotFarRight = 5,
        WaitSlotTopLeft = 6,
        WaitSlotBottomLeft = 7,
        WaitSlotTopRight = 8,
        WaitSlotBottomRight = 9,
        Count = 10,
        Invalid = 255
    }
}
