// Stand-in for the game engine: a cutscene action (basic spawn game object cutscene action), as its read-writer (BasicSpawnGameObjectCutsceneActionReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class BasicSpawnGameObjectCutsceneAction : Paris.Engine.Cutscenes.CutsceneAction
    {
        public Guid SpawnTargetCastID { get; set; }

        public Vector3 SpawnTargetPosition { get; set; }
    }
}
