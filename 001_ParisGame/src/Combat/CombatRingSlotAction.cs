/*
 * Flag bits for slot activity; All combines Waiting and Attacking.
 */
using System;

namespace Paris.Game.Combat
{
    [Flags]
    public enum CombatRingSlotAction
    {
        None = 0,
        Waiting = 1,
        Attacking = 2,
        All = 3
    }
}
