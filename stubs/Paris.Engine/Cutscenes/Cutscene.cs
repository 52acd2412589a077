// Stand-in for the game engine: a cutscene: its cast and its chapters of actions (only the fields its read-writer stores).
using System.Collections.Generic;

namespace Paris.Engine.Cutscenes
{
    public class Cutscene
    {
        public List<CutsceneCast> Casting { get; set; } = new List<CutsceneCast>();

        public List<CutsceneChapter> Chapters { get; set; } = new List<CutsceneChapter>();

        public bool WaitUntilPlayersReady { get; set; }
    }
}
