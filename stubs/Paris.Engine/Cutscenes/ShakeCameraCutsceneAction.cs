// Stand-in for the game engine: a cutscene action: shake camera (only the fields its read-writer stores).
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class ShakeCameraCutsceneAction : CutsceneAction
    {
        public float Duration { get; set; }

        public Vector2 Shake { get; set; }
    }
}
