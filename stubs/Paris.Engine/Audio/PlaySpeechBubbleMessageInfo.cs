// Stand-in for the game engine: asks the HUD to show a character's speech bubble for a voice line.
using Paris.Engine.Localisation;
using Paris.Engine.Messaging;

namespace Paris.Engine.Audio
{
    public class PlaySpeechBubbleMessageInfo : MessageExtraInfo
    {
        public PlaySpeechBubbleMessageInfo(string characterID, LocID text, string soundName, float duration)
        {
            CharacterID = characterID;
            Text = text;
            SoundName = soundName;
            Duration = duration;
        }

        public string CharacterID { get; private set; }
        public LocID Text { get; private set; }
        public string SoundName { get; private set; }
        public float Duration { get; private set; }
    }
}
