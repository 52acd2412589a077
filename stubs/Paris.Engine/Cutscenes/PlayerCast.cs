// Stand-in for the game engine: a cutscene cast member (player cast), as its read-writer (PlayerCastReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class PlayerCast : Paris.Engine.Cutscenes.BasicGameObjectCutsceneCast
    {
        public byte PlayerID { get; set; }
    }
}
