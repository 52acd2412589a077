// Stand-in for the game engine: a cutscene action: set flash color (only the fields its read-writer stores).
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class SetFlashColorCutsceneAction : CutsceneAction
    {
        public Color TargetColor { get; set; }
    }
}
