// Stand-in for the game engine: a cutscene action (play sfx cutscene action), as its read-writer (Serializers.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class PlaySFXCutsceneAction : Paris.Engine.Cutscenes.CutsceneAction
    {
        public Paris.Engine.Audio.SoundID SndID { get; set; }
    }
}
