// Stand-in for the game engine: a cutscene action (stop multiple sfx cutscene action), as its read-writer (StopMultipleSFXCutsceneActionReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class StopMultipleSFXCutsceneAction : Paris.Engine.Cutscenes.CutsceneAction
    {
        public bool Immediate { get; set; }

        public List<Paris.Engine.Audio.SoundID> SoundIDs { get; set; } = new List<Paris.Engine.Audio.SoundID>();
    }
}
