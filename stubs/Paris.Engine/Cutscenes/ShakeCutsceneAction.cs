// Stand-in for the game engine: a cutscene action (shake cutscene action), as its read-writer (ShakeCutsceneActionReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class ShakeCutsceneAction : Paris.Engine.Cutscenes.CutsceneAction
    {
        public float Duration { get; set; }

        public Vector2 MaxShake { get; set; }

        public Vector2 MinShake { get; set; }

        public float ShakeTime { get; set; }
    }
}
