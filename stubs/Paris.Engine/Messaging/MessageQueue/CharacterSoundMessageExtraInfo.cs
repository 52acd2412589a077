// Stand-in for the game engine: a character's voice line to play, by character and sound name.
namespace Paris.Engine.Messaging.MessageQueue
{
    public class CharacterSoundMessageExtraInfo : MessageExtraInfo
    {
        public CharacterSoundMessageExtraInfo(string characterName, string soundName)
        {
            CharacterName = characterName;
            SoundName = soundName;
        }

        public string CharacterName { get; private set; }

        public string SoundName { get; private set; }
    }
}
