using Paris.Engine.Scene;

namespace Paris.Game.Triggers
{
    /// <summary>
    /// A wave of a camera block, as its data holds it: its group, its difficulty and what starts
    /// the next wave.
    /// </summary>
    public class WaveInfo
    {
        #region Fields

        public WaveDifficulty AvailableDifficulty { get; set; }
        public float DelayToNextWave { get; set; }
        public int EnemyThresholdToNextWave { get; set; }
        public GroupID Group { get; set; } = new GroupID();
        public bool StartActive { get; set; }

        #endregion
    }
}
