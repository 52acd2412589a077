// Stand-in for the game engine: input settings data (input direction action), as its read-writer (InputDirectionActionReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Input
{
    public class InputDirectionAction : Paris.Engine.Input.BaseInputAction
    {
        public string[] Actions { get; set; }
    }
}
