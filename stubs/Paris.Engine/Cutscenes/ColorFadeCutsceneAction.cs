// Stand-in for the game engine: a cutscene action: color fade (only the fields its read-writer stores).
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class ColorFadeCutsceneAction : CutsceneAction
    {
        public float Duration { get; set; }

        public Color TargetColor { get; set; }
    }
}
