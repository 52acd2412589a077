using Paris.Engine.Audio;

namespace Paris.Game.Data
{
    /// <summary>
    /// A voice line for a given character.
    /// </summary>
    public class CharacterVOInfo
    {
        public CharacterID Character { get; set; } = new CharacterID();

        public SoundID Sound { get; set; } = new SoundID();
    }
}
