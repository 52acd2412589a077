// Stand-in for the game engine: waypoint container, as its read-writer (WaypointContainerReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine
{
    public class WaypointContainer : Paris.Engine.GameObject2d
    {
        public bool AllowGoIndicator { get; set; }

        public List<Paris.Engine.WaypointInfo> Waypoints { get; set; } = new List<Paris.Engine.WaypointInfo>();
    }
}
