// Stand-in for the game engine: a ray to cast against the playfield and the objects.
using Microsoft.Xna.Framework;

namespace Paris.Engine
{
    /// <summary>
    /// Ray ends and test masks; by default both directions, Wall and Platform tiles, and
    /// CollisionFlag.All.
    /// </summary>
    public class RayCastInfo
    {
        public RayCastInfo(Vector2 start, Vector2 end, DirectionTests testMask = DirectionTests.Both, PlayfieldFlag playfieldMask = PlayfieldFlag.Both, CollisionFlag collisionMask = CollisionFlag.All)
        {
            Start = start;
            End = end;
            TestMask = testMask;
            PlayfieldMask = playfieldMask;
            CollisionMask = collisionMask;
        }

        public Vector2 Start { get; set; }

        public Vector2 End { get; set; }

        public DirectionTests TestMask { get; set; }

        public PlayfieldFlag PlayfieldMask { get; set; }

        public CollisionFlag CollisionMask { get; set; }

        public bool TestStartContainedByBody { get; set; }

        public float TestZ { get; set; }
    }
}
