// Stand-in for the game engine: a cutscene action (cutscene), as its read-writer (Serializers.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class Cutscene
    {
        public List<Paris.Engine.Cutscenes.CutsceneCast> Casting { get; set; } = new List<Paris.Engine.Cutscenes.CutsceneCast>();

        public List<Paris.Engine.Cutscenes.CutsceneChapter> Chapters { get; set; } = new List<Paris.Engine.Cutscenes.CutsceneChapter>();

        public bool WaitUntilPlayersReady { get; set; }
    }
}
