// Stand-in for the game engine: a cutscene action (change background color cutscene action), as its read-writer (ChangeBackgroundColorCutsceneActionReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class ChangeBackgroundColorCutsceneAction : Paris.Engine.Cutscenes.CutsceneAction
    {
        public Color BackgroundColor { get; set; }
    }
}
