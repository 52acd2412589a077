using System;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Localisation;

namespace Paris.Game.Data
{
    /// <summary>
    /// A file of the corps files menu: its name, its background, and the vault item that unlocks it.
    /// </summary>
    public class CorpsFileInfo
    {
        public Guid ID { get; set; } = Guid.NewGuid();

        public string InternalName { get; set; } = "";

        public LocID FileName { get; set; } = new LocID();

        public AnimationID BackgroundImage { get; set; } = new AnimationID();

        public CosmicVaultItemID UnlockedByCube { get; set; } = new CosmicVaultItemID();
    }
}
