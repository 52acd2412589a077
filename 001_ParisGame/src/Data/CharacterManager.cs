using System.Collections.Generic;

namespace Paris.Game.Data
{
    /// <summary>
    /// The game's characters, in list order. Each character's data is a CharacterInfo.
    /// </summary>
    public class CharacterManager
    {
        public static CharacterManager Singleton { get; } = new CharacterManager();

        public List<CharacterInfo> Characters { get; } = new List<CharacterInfo>();

        /// <summary>The index of the character with the given internal name, or -1.</summary>
        public int GetCharacterIndexByInternalName(string internalName)
        {
            return Characters.FindIndex(character => character.InternalName == internalName);
        }
    }
}
