/*
 * Turns a voice-over sound event's slash-separated name into a speech-bubble request. After the
 * base Init, ParseInfo reads the name once and stores a character name and a localisation ID. Each
 * later OnPlay sends a PlaySpeechBubble message if that ID is valid. Events whose names do not
 * start with "VO", or that yield no line, never send a bubble.
 */
using Paris.Engine.Audio;
using Paris.Engine.Messaging;
using Paris.Engine.Localisation;
using Paris.Engine.Helper;
using Paris.Game.Data;

namespace Paris.Game.System.Audio
{
    public class GameSoundEventInstance : SoundEventInstance
    {
        string _characterName = "";
        LocID _bubbleLoc = new LocID();
        CharacterID _characterID = new CharacterID();
        public GameSoundEventInstance(int soundEventID) : base(soundEventID)
        {
        }

        public override void Init()
        {
            base.Init();
            ParseInfo();
        }

        void ParseInfo()
        {
            if (Name.StartsWith("VO"))
            {
                string[] parts = Name.Split('/');
                // The second segment picks the layout. Player paths hold character, category and
                // line at indices 2 to 4. Other paths count only with exactly four segments, with
                // the character at index 2 and the line at index 3.
                bool IsHero = parts[1] == "Players";
                string lineID = "";
                if (IsHero)
                {
                    // The lower-cased segment is matched against each character's internal name,
                    // so the stored name keeps the registered casing; no match leaves it empty.
                    _characterName = FindPlayerCharacter(parts[2].ToLower());
                    // Nar lines drop everything up to the first underscore, Hints use the segment
                    // as is, and any other category leaves lineID empty, so no bubble is set.
                    if (parts[3] == "Nar")
                        lineID = GetLineName(parts[4]);
                    else if (parts[3] == "Hints")
                        lineID = parts[4];
                }
                else if (parts.Length == 4)
                {
                    _characterName = parts[2];
                    lineID = GetLineName(parts[3]);
                }

                _characterID.ID = _characterName;
                if (!string.IsNullOrEmpty(lineID))
                {
                    // For character "Abc" with line segment "02_Greet", lineID is "Greet" and the
                    // ID becomes "voAbcGreet".
                    _bubbleLoc.ID = "vo" + _characterName + lineID;

                    // The "PC"-suffixed variant replaces the base ID whenever the localisation
                    // table holds it.
                    string alteredLoc = _bubbleLoc.ID + "PC";
                    if (LocManager.Singleton.GetStringIndex(alteredLoc) >= 0)
                    {
                        _bubbleLoc.ID = alteredLoc;
                    }

                    // Blanking an invalid ID keeps OnPlay from sending a bubble.
                    if (!_bubbleLoc.IsValid)
                        _bubbleLoc.ID = "";
                }
            }
        }

        /// <summary>
        /// Returns the text after the first underscore: "3_Hi" gives "Hi". No underscore, or one at
        /// index 0, gives an empty string.
        /// </summary>
        string GetLineName(string lineID)
        {
            int index = lineID.IndexOf('_');
            if (index > 0)
                return lineID.Substring(index + 1);
            return "";
        }
        string FindPlayerCharacter(string name)
        {
            foreach (var character in CharacterManager.Singleton.Characters)
            {
                if (character.InternalName.ToLower() == name)
                    return character.InternalName;
            }
            return "";
        }

        protected override void OnPlay()
        {
            base.OnPlay();
            if (_bubbleLoc.IsValid)
            {
                MessageSystem.Singleton.SendMessage(null, (int)MessageType.PlaySpeechBubble,
                    new PlaySpeechBubbleMessageInfo(_characterID.ID, _bubbleLoc, Name, Duration));
            }
        }
    }
}
