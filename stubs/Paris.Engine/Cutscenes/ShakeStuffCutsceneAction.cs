// Stand-in for the game engine: a cutscene action: shake stuff (only the fields its read-writer stores).
using System;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class ShakeStuffCutsceneAction : CutsceneAction
    {
        public float Duration { get; set; }

        public Vector3 MaxShake { get; set; }

        public Vector3 MinShake { get; set; }

        public Guid SecondCast { get; set; }

        public float ShakeTime { get; set; }
    }
}
