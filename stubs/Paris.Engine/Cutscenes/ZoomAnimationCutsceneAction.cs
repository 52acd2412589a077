// Stand-in for the game engine: a cutscene action (zoom animation cutscene action), as its read-writer (ZoomAnimationCutsceneActionReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class ZoomAnimationCutsceneAction : Paris.Engine.Cutscenes.CutsceneAction
    {
        public float Duration { get; set; }

        public float Zoom { get; set; }
    }
}
