using System;

namespace Paris.Game.Combat
{
    /// <summary>
    /// Bit flags; All is 7, the OR of Close, Medium and Far.
    /// </summary>
    [Flags]
    public enum CombatRingLayer
    {
        None = 0,
        Close = 1,
        Medium = 2,
        Far = 4,
        All = 7,

        // Other names the enemy code uses for these layers.
        Near = Close,
        Ground = Close | Medium,
        Flying = Far,
        _All = All
    }
}
