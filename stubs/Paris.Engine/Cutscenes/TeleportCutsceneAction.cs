// Stand-in for the game engine: a cutscene action: teleport (only the fields its read-writer stores).
using System;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class TeleportCutsceneAction : CutsceneAction
    {
        public Vector3 Position { get; set; }

        public Guid TargetCastID { get; set; }
    }
}
