// Stand-in for the game engine: a cutscene action (shake camera cutscene action), as its read-writer (ShakeCameraCutsceneActionReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class ShakeCameraCutsceneAction : Paris.Engine.Cutscenes.CutsceneAction
    {
        public float Duration { get; set; }

        public Vector2 Shake { get; set; }
    }
}
