// Stand-in for the game engine: curve object, as its read-writer (CurveObjectReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.GameObject
{
    public class CurveObject : Paris.Engine.GameObject2d
    {
        public Paris.Engine.Types.ParisCurve Curve { get; set; }

        public float EndOffset { get; set; }

        public bool PathInZ { get; set; }
    }
}
