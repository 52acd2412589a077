// Stand-in for the game engine: one key of a curve.
using Microsoft.Xna.Framework;

namespace Paris.Engine.Types
{
    public class ParisCurveKey
    {
        public CurveContinuity Continuity { get; set; }

        public float Position { get; set; }

        public float TangentIn { get; set; }

        public float TangentOut { get; set; }

        public float Value { get; set; }
    }
}
