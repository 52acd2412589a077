// Stand-in for the game engine: a cutscene action: easing translation (only the fields its read-writer stores).
using System;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class EasingTranslationAction : CutsceneAction
    {
        public float Duration { get; set; }

        public Paris.Engine.Helper.EasingDirection EaseDirection { get; set; }

        public Paris.Engine.Helper.EasingType EaseType { get; set; }

        public Vector3 Target { get; set; }

        public Guid TargetCastID { get; set; }
    }
}
