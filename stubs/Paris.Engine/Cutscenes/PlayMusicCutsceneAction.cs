// Stand-in for the game engine: a cutscene action (play music cutscene action), as its read-writer (PlayMusicCutsceneActionReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class PlayMusicCutsceneAction : Paris.Engine.Cutscenes.CutsceneAction
    {
        public bool Loop { get; set; }

        public Paris.Engine.Audio.MusicID Music { get; set; }
    }
}
