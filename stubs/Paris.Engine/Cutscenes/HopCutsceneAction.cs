// Stand-in for the game engine: a cutscene action: hop (only the fields its read-writer stores).
using System;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class HopCutsceneAction : CutsceneAction
    {
        public string AnticAnim { get; set; } = "";

        public float Duration { get; set; }

        public string EndAnim { get; set; } = "";

        public string FallAnim { get; set; } = "";

        public float Intensity { get; set; }

        public string JumpAnim { get; set; } = "";

        public string LandAnim { get; set; } = "";

        public string PeakAnim { get; set; } = "";

        public Vector3 Target { get; set; }

        public Guid TargetCastID { get; set; }
    }
}
