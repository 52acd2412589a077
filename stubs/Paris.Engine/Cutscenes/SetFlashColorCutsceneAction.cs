// Stand-in for the game engine: a cutscene action (set flash color cutscene action), as its read-writer (SetFlashColorCutsceneActionReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class SetFlashColorCutsceneAction : Paris.Engine.Cutscenes.CutsceneAction
    {
        public Color TargetColor { get; set; }
    }
}
