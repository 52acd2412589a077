using System;
using Paris.Engine.Localisation;

namespace Paris.Game.Data
{
    /// <summary>
    /// One item of the cosmic vault, unlocked by spending a cosmic cube on its cube in the vault
    /// grid: a music track, an arcade mode modifier, a character palette or a character file.
    /// </summary>
    public class CosmicVaultItem
    {
        public enum CosmicVaultItemType
        {
            MusicTrack,
            ArcadeModeModifier,
            CharacterPalette,
            CharacterData
        }

        public int ForcedID { get; set; }

        public Guid ID { get; set; } = Guid.NewGuid();

        public CosmicVaultItemType ItemType { get; set; }

        public string Name { get; set; } = "";

        /// <summary>For a palette item: the character whose palette it unlocks.</summary>
        public CharacterID UnlockedPaletteCharacter { get; set; } = new CharacterID();

        /// <summary>For a palette item: the palette it unlocks.</summary>
        public CharacterPaletteID UnlockedPaletteID { get; set; } = new CharacterPaletteID();

        public LocID VaultTitle { get; set; } = new LocID();

        public LocID VaultDescription { get; set; } = new LocID();
    }
}
