// Stand-in for the game engine: input settings data (held input action), as its read-writer (HeldInputActionReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Input
{
    public class HeldInputAction : Paris.Engine.Input.InputAction
    {
        public float InitialDelay { get; set; }

        public float RepeatDelay { get; set; }
    }
}
