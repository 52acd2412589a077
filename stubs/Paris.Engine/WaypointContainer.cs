// Stand-in for the game engine: a scene object holding waypoints (only the fields its read-writer stores).
using System.Collections.Generic;

namespace Paris.Engine
{
    public class WaypointContainer : GameObject2d
    {
        public bool AllowGoIndicator { get; set; }

        public List<WaypointInfo> Waypoints { get; set; } = new List<WaypointInfo>();
    }
}
