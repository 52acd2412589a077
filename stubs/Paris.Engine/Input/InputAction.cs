// Stand-in for the game engine: input settings data (input action), as its read-writer (InputActionReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Input
{
    public class InputAction : Paris.Engine.Input.BaseInputAction
    {
        public List<Paris.Engine.Input.InputData> JsonInputs { get; set; } = new List<Paris.Engine.Input.InputData>();
    }
}
