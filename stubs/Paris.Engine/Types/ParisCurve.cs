// Stand-in for the game engine: paris curve, as its read-writer (ParisCurveReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Types
{
    public class ParisCurve
    {
        public List<Paris.Engine.Types.ParisCurveKey> KeyCollection { get; set; } = new List<Paris.Engine.Types.ParisCurveKey>();

        public float MaxY { get; set; }

        public float MinY { get; set; }

        public Microsoft.Xna.Framework.CurveLoopType PostLoop { get; set; }

        public Microsoft.Xna.Framework.CurveLoopType PreLoop { get; set; }
    }
}
