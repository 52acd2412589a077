/*
 * Flag bits for slot kinds; All is 7, combining Attack, Grab and Wait.
 */
using System;

namespace Paris.Game.Combat
{
    [Flags]
    public enum CombatRingSlotType
    {
        None = 0,
        Attack = 1,
        Grab = 2,
        Wait = 4,
        All = 7
    }
}
