// Stand-in for the game engine: a cutscene action (alpha fade cutscene action), as its read-writer (AlphaFadeCutsceneActionReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class AlphaFadeCutsceneAction : Paris.Engine.Cutscenes.CutsceneAction
    {
        public Paris.Engine.Cutscenes.FadeType AlphaFadeType { get; set; }

        public float Duration { get; set; }
    }
}
