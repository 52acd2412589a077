// Stand-in for the game engine: kinds of playfield tiles, as flags.
using System;

namespace Paris.Engine
{
    [Flags]
    public enum PlayfieldFlag
    {
        None = 0,
        Wall = 1 << 0,
        Platform = 1 << 1,
        Obstacle = 1 << 2,
        Pit = 1 << 3,
        Hole = 1 << 4,
        PitSafe = 1 << 5,
        FLAG_NO_COLLISION = 1 << 6,
        FLAG_TILES_ALL = Wall | Platform | Obstacle | Pit | Hole,
        Both = Wall | Platform
    }
}
