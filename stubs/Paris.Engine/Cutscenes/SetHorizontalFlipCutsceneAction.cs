// Stand-in for the game engine: a cutscene action (set horizontal flip cutscene action), as its read-writer (SetHorizontalFlipCutsceneActionReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class SetHorizontalFlipCutsceneAction : Paris.Engine.Cutscenes.CutsceneAction
    {
        public bool IsFlipped { get; set; }
    }
}
