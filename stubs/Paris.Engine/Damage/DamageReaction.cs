// Stand-in for the game engine: how a victim reacts to an attack's damage, as flags (the game also names it Reaction).
using System;

namespace Paris.Engine.Damage
{
    [Flags]
    public enum DamageReaction
    {
        None = 0,
        Knockdown = 1 << 0
    }
}
