using Paris.Engine.Audio;

namespace Paris.Game.Actor
{
    /// <summary>
    /// A breakable holding a cosmic cube, known only from its data: its ambient sound.
    /// </summary>
    public class CosmicCubeBreakable : Breakable
    {
        #region Fields

        public SoundID AmbientSoundLoop { get; set; } = new SoundID();

        #endregion
    }
}
