// Stand-in for the game engine: a cutscene cast member: simple particle fx (only the fields its read-writer stores).
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class SimpleParticleFXCast : CutsceneCast
    {
        public string AnimationSet { get; set; } = "";

        public int ParticleCount { get; set; }

        public float ParticleSpread { get; set; }

        public Rectangle SpawnZone { get; set; }

        public Vector3 Speed { get; set; }

        public Paris.Engine.Graphics.Animations.AnimationID StartAnimation { get; set; }
    }
}
