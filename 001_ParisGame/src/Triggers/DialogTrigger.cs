using System.Collections.Generic;
using Paris.Engine;
using Paris.Engine.Audio;
using Paris.Game.Data;

namespace Paris.Game.Triggers
{
    /// <summary>
    /// A dialog trigger known only from its data: its guests, the characters it requires, its
    /// repeat and its sound.
    /// </summary>
    public class DialogTrigger : Trigger
    {
        /// <summary>
        /// A guest of the dialog, by its ID, and whether it takes part.
        /// </summary>
        public class GuestInfo
        {
            public bool Active { get; set; }
            public string ID { get; set; }
        }

        /// <summary>
        /// A character that must be there for the dialog.
        /// </summary>
        public class RequiredCharacterInfo
        {
            public CharacterID Item { get; set; } = new CharacterID();
        }

        #region Fields

        public bool CanRepeat { get; set; }
        public List<GuestInfo> Guests { get; set; } = new List<GuestInfo>();
        public float RepeatCooldown { get; set; }
        public List<RequiredCharacterInfo> RequiredCharacters { get; set; } = new List<RequiredCharacterInfo>();
        public SoundID Sound { get; set; } = new SoundID();

        #endregion
    }
}
