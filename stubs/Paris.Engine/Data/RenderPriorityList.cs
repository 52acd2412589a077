// Stand-in for the game engine: the list of render priorities (only the fields its read-writer stores).
using System.Collections.Generic;

namespace Paris.Engine.Data
{
    public class RenderPriorityList
    {
        public List<RenderPriorityInfo> Items { get; set; } = new List<RenderPriorityInfo>();
    }
}
