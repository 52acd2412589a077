/*
 * Flag bits for attack animations; Moving is zero, so it means no bit is set.
 */
using System;

namespace Paris.Game.Attacks
{
    [Flags]
    public enum AttackAnimationFlags
    {
        Moving = 0,
        Aerial = 1,
        Alternate = 2
    }
}
