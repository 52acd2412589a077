// Stand-in for the game engine: a hit already taken from one attack, kept so the same attack does not hit twice.
namespace Paris.Engine
{
    public class HitEvent
    {
        /// <summary>A plain hit: the attack never hits again.</summary>
        public static HitEvent Default { get { return new HitEvent(); } }

        /// <summary>Whether another hit of the same attack is ignored now.</summary>
        public virtual bool IgnoreHit { get { return true; } }

        public virtual void Tick(float deltaTime)
        {
        }
    }
}
