// Stand-in for the game engine: a curve made of keys (only the fields its read-writer stores).
using System.Collections.Generic;

namespace Paris.Engine.Types
{
    public class ParisCurve
    {
        public List<ParisCurveKey> KeyCollection { get; set; } = new List<ParisCurveKey>();

        public float MaxY { get; set; }

        public float MinY { get; set; }

        public Microsoft.Xna.Framework.CurveLoopType PostLoop { get; set; }

        public Microsoft.Xna.Framework.CurveLoopType PreLoop { get; set; }
    }
}
