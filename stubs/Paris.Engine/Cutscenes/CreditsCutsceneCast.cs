// Stand-in for the game engine: a cutscene cast member (credits cutscene cast), as its read-writer (CreditsCutsceneCastReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class CreditsCutsceneCast : Paris.Engine.Cutscenes.CutsceneCast
    {
        public Paris.Engine.Graphics.Font.FontID Font { get; set; }

        public Vector3 LastPosition { get; set; }
    }
}
