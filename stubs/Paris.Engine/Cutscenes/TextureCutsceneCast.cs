// Stand-in for the game engine: a cutscene cast member (texture cutscene cast), as its read-writer (TextureCutsceneCastReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class TextureCutsceneCast : Paris.Engine.Cutscenes.CutsceneCast
    {
        public bool IsWrapped { get; set; }

        public string TexturePath { get; set; } = "";
    }
}
