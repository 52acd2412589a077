// Stand-in for the game engine: waypoint info, as its read-writer (WaypointInfoReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine
{
    public class WaypointInfo
    {
        public Vector2 Position { get; set; }

        public float Tolerance { get; set; }
    }
}
