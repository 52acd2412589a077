// Stand-in for the game engine: a cutscene action (play animation cutscene action), as its read-writer (Serializers.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class PlayAnimationCutsceneAction : Paris.Engine.Cutscenes.CutsceneAction
    {
        public Paris.Engine.Graphics.Animations.AnimationID Animation { get; set; }

        public string AnimationName { get; set; } = "";

        public int Loop { get; set; }
    }
}
