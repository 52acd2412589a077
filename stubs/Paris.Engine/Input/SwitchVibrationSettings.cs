// Stand-in for the game engine: the vibration patterns of the console controllers (only the fields its read-writer stores).
using System.Collections.Generic;

namespace Paris.Engine.Input
{
    public class SwitchVibrationSettings
    {
        public List<string> Vibrations { get; set; } = new List<string>();
    }
}
