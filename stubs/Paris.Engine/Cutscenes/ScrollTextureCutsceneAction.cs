// Stand-in for the game engine: a cutscene action (scroll texture cutscene action), as its read-writer (ScrollTextureCutsceneActionReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class ScrollTextureCutsceneAction : Paris.Engine.Cutscenes.CutsceneAction
    {
        public float Duration { get; set; }

        public Vector3 ScrollSpeed { get; set; }
    }
}
