// Stand-in for the game engine: a particle effect object. Its particle systems are content that is
// not here, so no particle is made or drawn; it keeps whether its emitters run, follows the object
// it is linked to, and keeps its settings.
using Microsoft.Xna.Framework;

namespace Paris.Engine.Graphics
{
    public class ParticleFX : GameObject2d
    {
        public bool HorizontalFlipped { get; set; }

        /// <summary>The object the effect follows (none when null).</summary>
        public GameObject2d Link { get; set; }

        /// <summary>Whether the effect moves with an auto-scrolling screen.</summary>
        public bool CanAutoScroll { get; set; } = true;

        public bool EmittersRunning { get; private set; }

        public int ForcedShaderIndex { get; private set; } = -1;

        public Vector3? TargetWorldPosition { get; private set; }

        public void StartEmitters()
        {
            EmittersRunning = true;
        }

        public void StopEmitters()
        {
            EmittersRunning = false;
        }

        /// <summary>Starts the effect now, whatever its start settings.</summary>
        public void ForceStart()
        {
            Active = true;
            StartEmitters();
        }

        public void SetForcedShaderIndex(int index)
        {
            ForcedShaderIndex = index;
        }

        public void SetTargetWorldPosition(Vector3 position)
        {
            TargetWorldPosition = position;
        }

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);
            if (Link != null)
                Position = Link.Position;
        }
    }
}
