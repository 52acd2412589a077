// Stand-in for the game engine: a cutscene action: scroll texture (only the fields its read-writer stores).
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class ScrollTextureCutsceneAction : CutsceneAction
    {
        public float Duration { get; set; }

        public Vector3 ScrollSpeed { get; set; }
    }
}
