// Stand-in for the game engine: a cutscene action (spawn game object cutscene action), as its read-writer (SpawnGameObjectCutsceneActionReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class SpawnGameObjectCutsceneAction : Paris.Engine.Cutscenes.BasicSpawnGameObjectCutsceneAction
    {
        public string GameObjectPath { get; set; } = "";

        public int GameObjectPoolSize { get; set; }
    }
}
