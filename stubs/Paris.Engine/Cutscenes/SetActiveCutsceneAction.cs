// Stand-in for the game engine: a cutscene action (set active cutscene action), as its read-writer (Serializers.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class SetActiveCutsceneAction : Paris.Engine.Cutscenes.CutsceneAction
    {
        public bool Active { get; set; }
    }
}
