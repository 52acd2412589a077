// Stand-in for the game engine: one default input (button or axis) of an input action (only the fields its read-writer stores).
namespace Paris.Engine.Input
{
    public class InputData
    {
        public InputData.ComboGroup ComboGroupIndex { get; set; }

        public float Deadzone { get; set; }

        public InputData.GamepadAxis DefaultAxisLeftJoycon { get; set; }

        public InputData.GamepadAxis DefaultAxisRightJoycon { get; set; }

        public InputData.GamepadButton DefaultButtonLeftJoycon { get; set; }

        public InputData.GamepadButton DefaultButtonRightJoycon { get; set; }

        public int InputID { get; set; }

        public bool Smooth { get; set; }

        public InputSource Source { get; set; }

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
