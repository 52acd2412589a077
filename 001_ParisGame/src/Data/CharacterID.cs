using Paris.Engine;

namespace Paris.Game.Data
{
    /// <summary>
    /// Names a character by its internal name.
    /// </summary>
    public class CharacterID : CollectionIDStringIndexed
    {
        public CharacterID()
        {
        }

        public CharacterID(string internalName) : base(internalName)
        {
        }

        public override int Index { get { return CharacterManager.Singleton.GetCharacterIndexByInternalName(ID); } }

        /// <summary>Index of the named character in the character list, or -1.</summary>
        public int GetCharacterIndex()
        {
            return Index;
        }

        /// <summary>The named character's data, or null when no character has this name.</summary>
        public CharacterInfo GetCharacter()
        {
            int index = Index;
            return index >= 0 ? CharacterManager.Singleton.Characters[index] : null;
        }
    }
}
