// Stand-in for the game engine: a cutscene action (dialog action), as its read-writer (DialogActionReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class DialogAction : Paris.Engine.Cutscenes.CutsceneAction
    {
        public bool DialogSoundEnabled { get; set; }

        public Paris.Engine.Audio.SoundID DialogSoundID { get; set; }

        public float Duration { get; set; }

        public Paris.Engine.Localisation.LocID TextID { get; set; }
    }
}
