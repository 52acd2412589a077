// Stand-in for the game engine: a named set of input actions (only the fields its read-writer stores).
using System.Collections.Generic;

namespace Paris.Engine.Input
{
    public class InputActionSet
    {
        public List<InputAction> JsonActions { get; set; } = new List<InputAction>();

        public List<InputDirectionAction> JsonDirectionActions { get; set; } = new List<InputDirectionAction>();

        public string Name { get; set; } = "";
    }
}
