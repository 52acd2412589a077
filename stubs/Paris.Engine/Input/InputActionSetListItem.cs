// Stand-in for the game engine: input settings data (input action set list item), as its read-writer (InputActionSetListItemReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Input
{
    public class InputActionSetListItem
    {
        public string Path { get; set; } = "";
    }
}
