// Stand-in for the game engine: a cutscene action (play animation sequence cutscene action), as its read-writer (Serializers.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class PlayAnimationSequenceCutsceneAction : Paris.Engine.Cutscenes.CutsceneAction
    {
        public string Animations { get; set; } = "";
    }
}
