// Stand-in for the game engine: the button prompts shown at the bottom of a menu or HUD. It keeps
// which buttons are shown, which are hold actions, and the text each one shows; it draws nothing.
using System.Collections.Generic;
using Paris.Engine.Localisation;

namespace Paris.Engine.Menu
{
    public class ButtonDisplay
    {
        private readonly Dictionary<MenuButtons, string> _overrideTexts = new Dictionary<MenuButtons, string>();
        private readonly Dictionary<MenuButtons, LocID> _locIDs = new Dictionary<MenuButtons, LocID>();

        public MenuButtons ActiveButtons { get; set; }

        public MenuButtons HeldActionButtons { get; set; }

        public void SetOverrideText(MenuButtons button, string text)
        {
            _overrideTexts[button] = text;
        }

        public void SetLocID(MenuButtons button, LocID locID)
        {
            _locIDs[button] = locID;
        }

        /// <summary>The text the button shows: its override text, else its LocID's string, else null.</summary>
        public string GetText(MenuButtons button)
        {
            if (_overrideTexts.TryGetValue(button, out string text))
                return text;
            return _locIDs.TryGetValue(button, out LocID locID) ? LocManager.Singleton.GetString(locID.ID) : null;
        }
    }
}
