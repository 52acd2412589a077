// Stand-in for the game engine: a cutscene cast member (animation cutscene cast), as its read-writer (AnimationCutsceneCastReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class AnimationCutsceneCast : Paris.Engine.Cutscenes.CutsceneCast
    {
        public string AnimationSet { get; set; } = "";

        public bool RenderFlashTexture { get; set; }

        public Paris.Engine.Graphics.Animations.AnimationID StartAnimation { get; set; }

        public bool StartHorizontalFlipped { get; set; }
    }
}
