// Stand-in for the game engine: a cutscene cast member (basic game object cutscene cast), as its read-writer (BasicGameObjectCutsceneCastReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class BasicGameObjectCutsceneCast : Paris.Engine.Cutscenes.CutsceneCast
    {
        public string AnimationSetPath { get; set; } = "";

        public string StartAnimation { get; set; } = "";

        public bool StartHorizontalFlipped { get; set; }

        public Vector3 StartPosition { get; set; }

        public string TexturePath { get; set; } = "";
    }
}
