// Stand-in for the game engine: a cutscene action: camera fade (only the fields its read-writer stores).
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class CameraFadeCutsceneAction : CutsceneAction
    {
        public float Duration { get; set; }

        public Color FadeColor { get; set; }

        public FadeType FadeType { get; set; }
    }
}
