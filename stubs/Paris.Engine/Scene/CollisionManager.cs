// Stand-in for the game engine: the collisions of a scene. No collision is computed here (there is no
// playfield content), so nothing collides.
using Microsoft.Xna.Framework;
using Paris.Engine.Physic;

namespace Paris.Engine.Scene
{
    public class CollisionManager
    {
        public static CollisionManager Singleton { get { return Scene2d.Active?.CollisionManager; } }

        /// <summary>Drops what was cached for the object (nothing is cached here).</summary>
        public void InvalidateGameObject(GameObject2d gameObject)
        {
        }

        public void InvalidateRigidBody(PhysicsBodyComponent body)
        {
        }

        public bool IsRectCollidingWithPlayfield(Rectangle rect, PlayfieldFlag flags, bool testObjects = false, bool testBoundaries = false)
        {
            return false;
        }

        /// <summary>Casts the ray; with nothing to hit, the result is the ray's end.</summary>
        public bool RayCast(RayCastInfo ray, out Vector2 result)
        {
            result = ray.End;
            return false;
        }
    }
}
