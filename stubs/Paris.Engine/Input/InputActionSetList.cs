// Stand-in for the game engine: the list of input action sets (only the fields its read-writer stores).
using System.Collections.Generic;

namespace Paris.Engine.Input
{
    public class InputActionSetList
    {
        public List<InputActionSetListItem> Items { get; set; } = new List<InputActionSetListItem>();
    }
}
