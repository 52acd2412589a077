// Stand-in for the game engine: a cutscene action (set anim color cutscene action), as its read-writer (SetAnimColorCutsceneActionReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class SetAnimColorCutsceneAction : Paris.Engine.Cutscenes.CutsceneAction
    {
        public Color TargetColor { get; set; }
    }
}
