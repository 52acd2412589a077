// Stand-in for the game engine: a cutscene action (set text cutscene action), as its read-writer (SetTextCutsceneActionReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class SetTextCutsceneAction : Paris.Engine.Cutscenes.CutsceneAction
    {
        public float Duration { get; set; }

        public Paris.Engine.Localisation.LocID TextID { get; set; }
    }
}
