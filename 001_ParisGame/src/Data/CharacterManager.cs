using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Paris.Game.Data
{
    /// <summary>
    /// The game's characters, in list order. Each character's data is a CharacterInfo.
    /// </summary>
    public class CharacterManager
    {
        public static CharacterManager Singleton { get; } = new CharacterManager();

        public List<CharacterInfo> Characters { get; } = new List<CharacterInfo>();

        /// <summary>
        /// Replaces the list with the characters the game ships, read from
        /// Content/Data/Characters.json beside the program, and Inits each one.
        /// </summary>
        public void Load()
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Content", "Data", "Characters.json");
            Characters.Clear();
            Characters.AddRange(JsonSerializer.Deserialize<List<CharacterInfo>>(File.ReadAllText(path)));
            Characters.ForEach(character => character.Init());
        }

        /// <summary>The index of the character with the given internal name, or -1.</summary>
        public int GetCharacterIndexByInternalName(string internalName)
        {
            return Characters.FindIndex(character => character.InternalName == internalName);
        }
    }
}
