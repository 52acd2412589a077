// Stand-in for the game engine: a cutscene action (set game object collisions action), as its read-writer (Serializers.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class SetGameObjectCollisionsAction : Paris.Engine.Cutscenes.CutsceneAction
    {
        public bool EnableCollisions { get; set; }
    }
}
