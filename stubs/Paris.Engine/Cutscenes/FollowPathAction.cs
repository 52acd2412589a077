// Stand-in for the game engine: a cutscene action: follow path (only the fields its read-writer stores).
using System;

namespace Paris.Engine.Cutscenes
{
    public class FollowPathAction : CutsceneAction
    {
        public float Duration { get; set; }

        public Paris.Engine.Helper.EasingDirection EaseDirection { get; set; }

        public Paris.Engine.Helper.EasingType EaseType { get; set; }

        public Guid TargetCastID { get; set; }
    }
}
