// Stand-in for the game engine: a cutscene action (follow path action), as its read-writer (FollowPathActionReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class FollowPathAction : Paris.Engine.Cutscenes.CutsceneAction
    {
        public float Duration { get; set; }

        public Paris.Engine.Helper.EasingDirection EaseDirection { get; set; }

        public Paris.Engine.Helper.EasingType EaseType { get; set; }

        public Guid TargetCastID { get; set; }
    }
}
