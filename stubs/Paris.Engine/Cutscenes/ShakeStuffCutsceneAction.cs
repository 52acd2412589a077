// Stand-in for the game engine: a cutscene action (shake stuff cutscene action), as its read-writer (ShakeStuffCutsceneActionReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class ShakeStuffCutsceneAction : Paris.Engine.Cutscenes.CutsceneAction
    {
        public float Duration { get; set; }

        public Vector3 MaxShake { get; set; }

        public Vector3 MinShake { get; set; }

        public Guid SecondCast { get; set; }

        public float ShakeTime { get; set; }
    }
}
