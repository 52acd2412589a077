// Stand-in for the game engine: a cutscene action (cutscene player), as its read-writer (CutscenePlayerReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class CutscenePlayer : Paris.Engine.GameObject2d
    {
        public bool BlockWaveCompletion { get; set; }

        public bool CanSendCutsceneLock { get; set; }

        public string CutscenePath { get; set; } = "";

        public bool FadeOutMusicOnStart { get; set; }

        public bool HideTheBodies { get; set; }

        public bool HostSendCutsceneEnd { get; set; }

        public bool IsBossIntroCutscene { get; set; }

        public bool IsPausingPlayerKO { get; set; }

        public bool RenderedAsOverlay { get; set; }

        public bool TakeoverCamera { get; set; }
    }
}
