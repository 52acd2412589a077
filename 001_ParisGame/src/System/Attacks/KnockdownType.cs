using Paris.Engine.Data;

namespace Paris.Game.System.Attacks
{
    /// <summary>
    /// How a knockdown throws its victim: impulses, ground bounce, and whether it counts as a
    /// throw. Listed in GameSettings.KnockdownTypes, named by KnockdownTypeID.
    /// </summary>
    public class KnockdownType
    {
        public string Name { get; set; }

        public bool IsKnockdownThrown { get; set; }

        public Impulse KnockdownHorizontalImpulse { get; set; } = new Impulse(0, 0);
        public Impulse KnockdownVerticalImpulse { get; set; } = new Impulse(0, 0);

        public float KnockdownGroundBounceFactor { get; set; }
        public Impulse KnockdownGroundHorizontalBounceOverride { get; set; } = new Impulse(0, 0);
        public Impulse KnockdownGroundVerticalBounceOverride { get; set; } = new Impulse(0, 0);

        public float KnockdownVerticalRepositionHeight { get; set; }
    }
}
