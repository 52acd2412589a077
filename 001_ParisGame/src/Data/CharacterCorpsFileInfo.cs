/*
 * Extends a corps file entry with five localised text fields about a character, each starting as a
 * new LocID rather than null.
 */
using Paris.Engine.Localisation;

namespace Paris.Game.Data
{
    /// <summary>
    /// A corps file about a character.
    /// </summary>
    public class CharacterCorpsFileInfo : CorpsFileInfo
    {
        public LocID RealName { get; set; } = new LocID();

        public LocID Affiliation { get; set; } = new LocID();

        public LocID FirstAppearance { get; set; } = new LocID();

        public LocID Powers { get; set; } = new LocID();

        public LocID Biography { get; set; } = new LocID();
    }
}
