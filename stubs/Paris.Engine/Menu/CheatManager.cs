// Stand-in for the game engine: the debug cheats. Every cheat is off, with value 0, until the engine
// activates it (Activate); an activation is sent to every receiver as a CheatManagerActivated
// message naming the cheat.
using System.Collections.Generic;
using Paris.Engine.Helper;
using Paris.Engine.Messaging;

namespace Paris.Engine.Menu
{
    public class CheatManager : GameMenu
    {
        private readonly Dictionary<int, int> _values = new Dictionary<int, int>();

        public static CheatManager Singleton { get; } = new CheatManager();

        /// <summary>The text shown on the last activation, with the suffixes the game added.</summary>
        public string ActivationMessage { get; private set; } = "";

        public bool IsActive(int id)
        {
            return GetValue(id) != 0;
        }

        public bool IsActive(global::System.Enum id)
        {
            return IsActive(global::System.Convert.ToInt32(id));
        }

        public int GetValue(int id)
        {
            return _values.TryGetValue(id, out int value) ? value : 0;
        }

        /// <summary>Sets a cheat's value (0 turns it off) and tells every receiver.</summary>
        public void Activate(int id, int value = 1)
        {
            _values[id] = value;
            ActivationMessage = "";
            MessageSystem.Singleton.SendMessage(this, MessageType.CheatManagerActivated, new CheatMessageExtraInfo(id));
        }

        public void AddActivationMessageSuffix(string suffix)
        {
            ActivationMessage += suffix;
        }

        public int CheatMenuHeadingFont { get; set; }

        public int CheatMenuMainFont { get; set; }
    }
}
