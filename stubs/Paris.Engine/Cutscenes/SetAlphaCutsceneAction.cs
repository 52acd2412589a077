// Stand-in for the game engine: a cutscene action (set alpha cutscene action), as its read-writer (SetAlphaCutsceneActionReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class SetAlphaCutsceneAction : Paris.Engine.Cutscenes.CutsceneAction
    {
        public float Alpha { get; set; }
    }
}
