// Stand-in for the game engine: a cutscene action (wait cutscene time cutscene action), as its read-writer (WaitCutsceneTimeCutsceneActionReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class WaitCutsceneTimeCutsceneAction : Paris.Engine.Cutscenes.CutsceneAction
    {
        public float CutsceneTime { get; set; }
    }
}
