// Stand-in for the game engine: a hit of an attack that hits several times, each after a delay.
namespace Paris.Engine
{
    public class MultiHitEvent : HitEvent
    {
        public MultiHitEvent(bool multiHitInfinite, int multiHitQuantity, float multiHitDelay)
        {
            MultiHitInfinite = multiHitInfinite;
            MultiHitQuantity = multiHitQuantity;
            MultiHitTimer = multiHitDelay;
        }

        public bool MultiHitInfinite { get; set; }

        /// <summary>Hits still to come.</summary>
        public int MultiHitQuantity { get; set; }

        /// <summary>Seconds before the next hit may land.</summary>
        public float MultiHitTimer { get; set; }

        public override bool IgnoreHit
        {
            get { return MultiHitTimer > 0f || (!MultiHitInfinite && MultiHitQuantity <= 0); }
        }

        public override void Tick(float deltaTime)
        {
            if (MultiHitTimer > 0f)
                MultiHitTimer -= deltaTime;
        }
    }
}
