// Stand-in for the game engine: the base of the controllers that turn a player's device into
// actions. There is no input device here: an action is held only while a host or a test holds it
// (SetHeld, not called by the game), and is "just triggered" from that moment until Update.
using System.Collections.Generic;
using Paris.Engine.Input;

namespace Paris.Engine.Menu.Control
{
    public class BaseController
    {
        private readonly HashSet<int> _held = new HashSet<int>();
        private readonly HashSet<int> _justTriggered = new HashSet<int>();

        public int MenuAccept { get { return GetActionIDFromMenuAction(MenuAction.Accept); } }

        public int MenuCancel { get { return GetActionIDFromMenuAction(MenuAction.Cancel); } }

        /// <summary>The action ID a menu action is read from.</summary>
        public virtual int GetActionIDFromMenuAction(MenuAction action)
        {
            return (int)action;
        }

        public bool IsTriggered(int actionID)
        {
            return _held.Contains(actionID);
        }

        public bool IsJustTriggered(int actionID)
        {
            return _justTriggered.Contains(actionID);
        }

        public void SetHeld(int actionID, bool held)
        {
            if (held)
            {
                if (_held.Add(actionID))
                    _justTriggered.Add(actionID);
            }
            else
            {
                _held.Remove(actionID);
                _justTriggered.Remove(actionID);
            }
        }

        /// <summary>Ends the frame: what was just triggered is now only held.</summary>
        public virtual void Update()
        {
            _justTriggered.Clear();
        }

        /// <summary>The vibration asked for last and how long it lasts (there is no device to vibrate).</summary>
        public RumbleLevel RumbleLevel { get; private set; }

        public float RumbleDuration { get; private set; }

        public void SetRumble(RumbleLevel level, float duration)
        {
            RumbleLevel = level;
            RumbleDuration = duration;
        }

        /// <summary>Writes the controller's state to the log (for debugging).</summary>
        public virtual void LogDump()
        {
        }

        public virtual string GetControllerType()
        {
            return GetType().Name;
        }
    }
}
