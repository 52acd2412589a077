using Paris.Engine;
using Paris.Game.Data;

namespace Paris.Game.Triggers
{
    /// <summary>
    /// A sound trigger for one character, given by CharacterID.
    /// </summary>
    public class CharacterSoundTrigger : SoundTrigger
    {
        #region Fields

        public CharacterID CharacterID { get; set; } = new CharacterID();

        #endregion
    }
}
