// Stand-in for the game engine: the settings of a custom game; none is active unless set.
using System;
using System.Collections.Generic;

namespace Paris.Engine.GameObject
{
    public class CustomGameConfig
    {
        public static CustomGameConfig Singleton { get; } = new CustomGameConfig();

        /// <summary>The active settings, by value.</summary>
        public HashSet<int> ActiveSettings { get; } = new HashSet<int>();

        public bool IsActive(Enum setting)
        {
            return ActiveSettings.Contains(Convert.ToInt32(setting));
        }
    }
}
