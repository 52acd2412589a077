// Stand-in for the game engine: one waypoint (only the fields its read-writer stores).
using Microsoft.Xna.Framework;

namespace Paris.Engine
{
    public class WaypointInfo
    {
        public Vector2 Position { get; set; }

        public float Tolerance { get; set; }
    }
}
