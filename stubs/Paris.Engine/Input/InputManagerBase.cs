// Stand-in for the game engine: the input manager. There is no input device here: nothing is pressed
// unless a host or a test feeds it.
// Feed (not called by the game): SetKeyPressed(key, pressed) holds a keyboard key down or lets it go;
// SetSomeonePressed(type, buttonLocation) makes SomeonePressedSomething answer that press.
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;

namespace Paris.Engine.Input
{
    public class InputManagerBase
    {
        private readonly HashSet<Keys> _pressedKeys = new HashSet<Keys>();
        private ParisInputType _someonePressed = ParisInputType.None;
        private ulong _someonePressedLocation;

        public static InputManagerBase Singleton { get; } = new InputManagerBase();

        /// <summary>The kind of device on which any player pressed something, and where; None when nothing was pressed.</summary>
        public ParisInputType SomeonePressedSomething(bool justPressed, bool includeMouse, ref ulong buttonLocation)
        {
            if (_someonePressed != ParisInputType.None)
                buttonLocation = _someonePressedLocation;
            return _someonePressed;
        }

        public bool IsKeyPressed(Keys key, bool justPressed = false)
        {
            return _pressedKeys.Contains(key);
        }

        public void SetKeyPressed(Keys key, bool pressed)
        {
            if (pressed)
                _pressedKeys.Add(key);
            else
                _pressedKeys.Remove(key);
        }

        public void SetSomeonePressed(ParisInputType type, ulong buttonLocation = 0)
        {
            _someonePressed = type;
            _someonePressedLocation = buttonLocation;
        }
    }
}
