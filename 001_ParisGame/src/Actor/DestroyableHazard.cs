using Paris.Engine.Audio;

namespace Paris.Game.Actor
{
    /// <summary>
    /// A hazard that can be destroyed, known only from its data: its HP, vulnerability depth and
    /// sounds.
    /// </summary>
    public class DestroyableHazard : Hazard
    {
        #region Fields

        public SoundID DeathSound { get; set; } = new SoundID();
        public SoundID HurtSound { get; set; } = new SoundID();
        public int MaxHP { get; set; }
        public Range VulnerabilityBoxDepth { get; set; } = new Range();

        #endregion
    }
}
