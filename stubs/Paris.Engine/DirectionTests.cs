// Stand-in for the game engine: which directions a ray cast tests.
using System;

namespace Paris.Engine
{
    [Flags]
    public enum DirectionTests
    {
        None = 0,
        Horizontal = 1,
        Vertical = 2,
        Both = Horizontal | Vertical,
        All = Both
    }
}
