// Stand-in for the game engine: a cutscene cast member: basic game object (only the fields its read-writer stores).
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class BasicGameObjectCutsceneCast : CutsceneCast
    {
        public string AnimationSetPath { get; set; } = "";

        public string StartAnimation { get; set; } = "";

        public bool StartHorizontalFlipped { get; set; }

        public Vector3 StartPosition { get; set; }

        public string TexturePath { get; set; } = "";
    }
}
