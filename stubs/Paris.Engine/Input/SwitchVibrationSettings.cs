// Stand-in for the game engine: input settings data (switch vibration settings), as its read-writer (SwitchVibrationSettingsReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Input
{
    public class SwitchVibrationSettings
    {
        public List<string> Vibrations { get; set; } = new List<string>();
    }
}
