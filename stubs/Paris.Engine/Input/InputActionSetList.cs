// Stand-in for the game engine: input settings data (input action set list), as its read-writer (InputActionSetListReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Input
{
    public class InputActionSetList
    {
        public List<Paris.Engine.Input.InputActionSetListItem> Items { get; set; } = new List<Paris.Engine.Input.InputActionSetListItem>();
    }
}
