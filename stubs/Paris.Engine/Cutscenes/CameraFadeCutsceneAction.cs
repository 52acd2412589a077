// Stand-in for the game engine: a cutscene action (camera fade cutscene action), as its read-writer (CameraFadeCutsceneActionReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class CameraFadeCutsceneAction : Paris.Engine.Cutscenes.CutsceneAction
    {
        public float Duration { get; set; }

        public Color FadeColor { get; set; }

        public Paris.Engine.Cutscenes.FadeType FadeType { get; set; }
    }
}
