// Stand-in for the game engine: a cutscene action (color fade cutscene action), as its read-writer (ColorFadeCutsceneActionReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class ColorFadeCutsceneAction : Paris.Engine.Cutscenes.CutsceneAction
    {
        public float Duration { get; set; }

        public Color TargetColor { get; set; }
    }
}
