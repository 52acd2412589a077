// Stand-in for the game engine: a cutscene action (easing translation action), as its read-writer (EasingTranslationActionReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class EasingTranslationAction : Paris.Engine.Cutscenes.CutsceneAction
    {
        public float Duration { get; set; }

        public Paris.Engine.Helper.EasingDirection EaseDirection { get; set; }

        public Paris.Engine.Helper.EasingType EaseType { get; set; }

        public Vector3 Target { get; set; }

        public Guid TargetCastID { get; set; }
    }
}
