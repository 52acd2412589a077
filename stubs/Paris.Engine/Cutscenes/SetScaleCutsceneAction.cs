// Stand-in for the game engine: a cutscene action (set scale cutscene action), as its read-writer (SetScaleCutsceneActionReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class SetScaleCutsceneAction : Paris.Engine.Cutscenes.CutsceneAction
    {
        public float Scale { get; set; }
    }
}
