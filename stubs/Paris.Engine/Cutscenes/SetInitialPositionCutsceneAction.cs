// Stand-in for the game engine: a cutscene action (set initial position cutscene action), as its read-writer (Serializers.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class SetInitialPositionCutsceneAction : Paris.Engine.Cutscenes.CutsceneAction
    {
        public Vector3 Position { get; set; }

        public Guid TargetCastID { get; set; }
    }
}
