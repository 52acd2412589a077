// Stand-in for the game engine: properties of an attack's damage, as flags (the game also names it DamageProperty).
using System;

namespace Paris.Engine.Damage
{
    [Flags]
    public enum DamageFlag
    {
        None = 0,
        CannotBeBlocked = 1 << 0,
        CanKillAtZeroDamage = 1 << 1
    }
}
