// Stand-in for the game engine: render priority info, as its read-writer (RenderPriorityInfoReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Data
{
    public class RenderPriorityInfo
    {
        public string Description { get; set; } = "";

        public bool IsBackground { get; set; }

        public string Name { get; set; } = "";
    }
}
