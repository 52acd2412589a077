// Stand-in for the game engine: the buttons a menu shows as prompts (and answers to), as flags.
using System;

namespace Paris.Engine.Menu
{
    [Flags]
    public enum MenuButtons
    {
        None = 0,
        A = 1,
        B = 2,
        Back = 4,
        Cancel = 8,
        BackSpace = 16
    }
}
