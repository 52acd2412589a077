// Stand-in for the game engine: a cutscene action (set game object priority cutscene action), as its read-writer (Serializers.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class SetGameObjectPriorityCutsceneAction : Paris.Engine.Cutscenes.CutsceneAction
    {
        public Paris.Engine.Data.RenderPriorityID Priority { get; set; }
    }
}
