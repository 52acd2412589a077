// Stand-in for the game engine: input settings data (base input action), as its read-writer (BaseInputActionReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Input
{
    public class BaseInputAction
    {
        public Paris.Engine.Input.ActionType ActionType { get; set; }

        public string AlternateActionName { get; set; } = "";

        public string Name { get; set; } = "";
    }
}
