// Stand-in for the game engine: a cutscene action (stop sfx cutscene action), as its read-writer (StopSFXCutsceneActionReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class StopSFXCutsceneAction : Paris.Engine.Cutscenes.CutsceneAction
    {
        public bool Immediate { get; set; }

        public Paris.Engine.Audio.SoundID SndID { get; set; }
    }
}
