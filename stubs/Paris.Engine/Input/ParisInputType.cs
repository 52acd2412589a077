// Stand-in for the game engine: the kinds of device an input comes from (flags), and whether a
// controller should vibrate.
using System;

namespace Paris.Engine.Input
{
    [Flags]
    public enum ParisInputType
    {
        None = 0,
        Keyboard = 1,
        Gamepad = 2,
        Touch = 4,
        Flag_VibrateController = 8,
        All = Keyboard | Gamepad | Touch
    }
}
