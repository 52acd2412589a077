// Stand-in for the game engine: a cutscene action: set follow cast (only the fields its read-writer stores).
using System;

namespace Paris.Engine.Cutscenes
{
    public class SetFollowCastAction : CutsceneAction
    {
        public Guid FollowCast { get; set; }
    }
}
