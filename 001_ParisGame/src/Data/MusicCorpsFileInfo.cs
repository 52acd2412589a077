using Paris.Engine.Audio;
using Paris.Engine.Localisation;

namespace Paris.Game.Data
{
    /// <summary>
    /// A corps file about a music track.
    /// </summary>
    public class MusicCorpsFileInfo : CorpsFileInfo
    {
        public MusicID MusicID { get; set; } = new MusicID();

        public LocID LevelDescription { get; set; } = new LocID();
    }
}
