// Stand-in for the game engine: an input action and its default inputs (only the fields its read-writer stores).
using System.Collections.Generic;

namespace Paris.Engine.Input
{
    public class InputAction : BaseInputAction
    {
        public List<InputData> JsonInputs { get; set; } = new List<InputData>();
    }
}
