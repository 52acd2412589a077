// Stand-in for the game engine: collision tests between ellipses on the ground plane.
namespace Paris.Engine
{
    public class EllipseCollisionManager
    {
        public static EllipseCollisionManager Singleton { get; } = new EllipseCollisionManager();

        /// <summary>
        /// Whether a circle of the given radius at (x, y) touches the ellipse centred at
        /// (centerX, centerY) with the radii (radiusX, radiusY).
        /// </summary>
        public bool Collide(float centerX, float centerY, float radiusX, float radiusY, float x, float y, float radius)
        {
            float rx = radiusX + radius;
            float ry = radiusY + radius;
            if (rx <= 0f || ry <= 0f)
                return false;
            float dx = (x - centerX) / rx;
            float dy = (y - centerY) / ry;
            return dx * dx + dy * dy <= 1f;
        }
    }
}
