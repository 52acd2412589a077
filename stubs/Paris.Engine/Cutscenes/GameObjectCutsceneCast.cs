// Stand-in for the game engine: a cutscene cast member (game object cutscene cast), as its read-writer (GameObjectCutsceneCastReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class GameObjectCutsceneCast : Paris.Engine.Cutscenes.BasicGameObjectCutsceneCast
    {
        public string GameObjectName { get; set; } = "";
    }
}
