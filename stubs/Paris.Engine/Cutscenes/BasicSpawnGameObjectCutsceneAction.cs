// Stand-in for the game engine: a cutscene action: basic spawn game object (only the fields its read-writer stores).
using System;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class BasicSpawnGameObjectCutsceneAction : CutsceneAction
    {
        public Guid SpawnTargetCastID { get; set; }

        public Vector3 SpawnTargetPosition { get; set; }
    }
}
