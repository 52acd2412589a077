// Stand-in for the game engine: a cutscene action (set follow cast action), as its read-writer (SetFollowCastActionReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class SetFollowCastAction : Paris.Engine.Cutscenes.CutsceneAction
    {
        public Guid FollowCast { get; set; }
    }
}
