// Stand-in for the game engine: a cutscene action (unlock achievement cutscene action), as its read-writer (UnlockAchievementCutsceneActionReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class UnlockAchievementCutsceneAction : Paris.Engine.Cutscenes.CutsceneAction
    {
        public int AchievementID { get; set; }
    }
}
