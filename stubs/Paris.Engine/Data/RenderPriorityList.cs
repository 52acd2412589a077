// Stand-in for the game engine: render priority list, as its read-writer (RenderPriorityListReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Data
{
    public class RenderPriorityList
    {
        public List<Paris.Engine.Data.RenderPriorityInfo> Items { get; set; } = new List<Paris.Engine.Data.RenderPriorityInfo>();
    }
}
