// Stand-in for the game engine: the freeze (hit-stop) state of an object. Nothing here freezes an
// object by itself: the object's own freeze members run it; this keeps the state they reset.
namespace Paris.Engine.Data
{
    public class Freezable
    {
        public bool IsFrozen { get; set; }

        public float FreezeTimer { get; set; }

        public void Reset()
        {
            IsFrozen = false;
            FreezeTimer = 0f;
        }

        /// <summary>A replicated object starts again unfrozen once its state has come over the network.</summary>
        public void OnReplicationDone()
        {
            Reset();
        }
    }
}
