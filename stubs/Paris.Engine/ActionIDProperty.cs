// Stand-in for the game engine: action id property, as its read-writer (ActionIDPropertyReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine
{
    public class ActionIDProperty
    {
        public string ID { get; set; } = "";
    }
}
