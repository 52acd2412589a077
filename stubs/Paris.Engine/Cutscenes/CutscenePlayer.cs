// Stand-in for the game engine: a scene object that plays a cutscene (only the fields its read-writer stores).
namespace Paris.Engine.Cutscenes
{
    public class CutscenePlayer : GameObject2d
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
