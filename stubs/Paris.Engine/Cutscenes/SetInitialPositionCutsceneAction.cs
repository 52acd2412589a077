// Stand-in for the game engine: a cutscene action: set initial position (only the fields its read-writer stores).
using System;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class SetInitialPositionCutsceneAction : CutsceneAction
    {
        public Vector3 Position { get; set; }

        public Guid TargetCastID { get; set; }
    }
}
