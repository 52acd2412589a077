/*
 * No DLC IDs are defined: Count is 0 and hidden from property browsers, and None is -1.
 */
using System.ComponentModel;

namespace Paris.Game.Data
{
    public enum DLCIds
    {
        [Browsable(false)]
        Count = 0,
        None = -1
    }
}
