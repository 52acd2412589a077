// Stand-in for the game engine: a cutscene action (set audio param cutscene action), as its read-writer (Serializers.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class SetAudioParamCutsceneAction : Paris.Engine.Cutscenes.CutsceneAction
    {
        public Paris.Engine.Audio.AudioParameterID AudioParam { get; set; }

        public float Value { get; set; }
    }
}
