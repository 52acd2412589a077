using Paris.Engine.Audio;

namespace Paris.Game.Data
{
    /// <summary>
    /// The sound played when a character swaps to the given hero, in place of that hero's own enter sound.
    /// </summary>
    public class CustomHeroSwapSound
    {
        public CharacterID SwapTo { get; set; } = new CharacterID();

        public SoundID Sound { get; set; } = new SoundID();
    }
}
