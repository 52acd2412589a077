/*
 * Flag bits for wave difficulty; All is 7 and combines all three, and All and None are hidden from
 * property browsers.
 */
using System;
using System.ComponentModel;

namespace Paris.Game.Triggers
{
    [Flags]
    public enum WaveDifficulty
    {
        One = 1,
        TwoOrThree = 2,
        FourOrMore = 4,
        [Browsable(false)]
        All = 7,
        [Browsable(false)]
        None = 0
    }
}
