using Paris.Engine;

namespace Paris.Game.Data
{
    /// <summary>
    /// Names one of a character's palettes by its name; Source is the character whose palettes it names.
    /// </summary>
    public class CharacterPaletteID : CollectionIDStringIndexed
    {
        public CharacterID Source { get; set; } = new CharacterID();

        /// <summary>Index of the palette in the source character's palette list, or -1.</summary>
        public override int Index { get { return Source?.GetCharacter()?.Palettes?.IndexOf(ID) ?? -1; } }
    }
}
