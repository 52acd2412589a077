// Stand-in for the game engine: input settings data (input data), as its read-writer (InputDataReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Input
{
    public class InputData
    {
        public Paris.Engine.Input.InputData.ComboGroup ComboGroupIndex { get; set; }

        public float Deadzone { get; set; }

        public Paris.Engine.Input.InputData.GamepadAxis DefaultAxisLeftJoycon { get; set; }

        public Paris.Engine.Input.InputData.GamepadAxis DefaultAxisRightJoycon { get; set; }

        public Paris.Engine.Input.InputData.GamepadButton DefaultButtonLeftJoycon { get; set; }

        public Paris.Engine.Input.InputData.GamepadButton DefaultButtonRightJoycon { get; set; }

        public int InputID { get; set; }

        public bool Smooth { get; set; }

        public Paris.Engine.Input.InputSource Source { get; set; }

        public bool SwapAandB { get; set; }

        // Stored as their numbers; no caller names a value.
        public enum ComboGroup
        {
        }

        public enum GamepadAxis
        {
        }

        public enum GamepadButton
        {
        }
    }
}
