// Stand-in for the game engine: input settings data (input action set), as its read-writer (InputActionSetReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Input
{
    public class InputActionSet
    {
        public List<Paris.Engine.Input.InputAction> JsonActions { get; set; } = new List<Paris.Engine.Input.InputAction>();

        public List<Paris.Engine.Input.InputDirectionAction> JsonDirectionActions { get; set; } = new List<Paris.Engine.Input.InputDirectionAction>();

        public string Name { get; set; } = "";
    }
}
