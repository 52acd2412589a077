// Stand-in for the game engine: a named run of actions of a cutscene.
using System.Collections.Generic;

namespace Paris.Engine.Cutscenes
{
    public class CutsceneChapter
    {
        public List<CutsceneAction> Actions { get; set; } = new List<CutsceneAction>();

        public string Name { get; set; } = "";
    }
}
