// Stand-in for the game engine: the localised text. The string tables are editor content that is not
// here, so the table is empty and a string asked for is its ID itself.
using System.Collections.Generic;

namespace Paris.Engine.Localisation
{
    public class LocManager
    {
        private readonly Dictionary<string, int> _stringIndices = new Dictionary<string, int>();

        public static LocManager Singleton { get; } = new LocManager();

        public string LanguageCodeName { get; set; } = "en";

        public string VoiceOverLanguageName { get; set; } = "en";

        public int GetStringIndex(string id)
        {
            int index;
            return id != null && _stringIndices.TryGetValue(id, out index) ? index : -1;
        }

        public string GetString(string id)
        {
            return id;
        }
    }
}
