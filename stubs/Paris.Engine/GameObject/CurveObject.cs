// Stand-in for the game engine: a scene object that follows a curve (only the fields its read-writer stores).
namespace Paris.Engine.GameObject
{
    public class CurveObject : GameObject2d
    {
        public Paris.Engine.Types.ParisCurve Curve { get; set; }

        public float EndOffset { get; set; }

        public bool PathInZ { get; set; }
    }
}
