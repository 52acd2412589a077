// Stand-in for the game engine: a cutscene action: shake (only the fields its read-writer stores).
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class ShakeCutsceneAction : CutsceneAction
    {
        public float Duration { get; set; }

        public Vector2 MaxShake { get; set; }

        public Vector2 MinShake { get; set; }

        public float ShakeTime { get; set; }
    }
}
