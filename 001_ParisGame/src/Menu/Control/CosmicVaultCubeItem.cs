using System;
using Paris.Engine.Localisation;
using Paris.Engine.Menu.Control;
using Paris.Game.Data;

namespace Paris.Game.Menu.Control
{
    /// <summary>
    /// A cube of the cosmic vault grid: the item it holds (none for the start cube at index 0) and
    /// whether the save has unlocked it. A cube is unlocked by spending one of the cubes earned.
    /// </summary>
    public class CosmicVaultCubeItem : AnimatedObjectControl
    {
        public CosmicVaultCubeItem()
        {
        }

        public CosmicVaultCubeItem(CosmicVaultItem item, int itemIndex)
        {
            Item = item;
            ItemIndex = itemIndex;
        }

        public CosmicVaultItem Item { get; private set; }

        /// <summary>The cube's place in the grid, shown as the item's number.</summary>
        public int ItemIndex { get; private set; }

        /// <summary>The lock state shown by the cube.</summary>
        public bool ShownUnlocked { get; private set; }

        public bool IsUnlocked(SaveGame save)
        {
            return Item != null && save != null && save.VaultItemsUnlocked.Contains(Item.ID);
        }

        public void SetLockState(bool unlocked)
        {
            ShownUnlocked = unlocked;
        }

        /// <summary>Spends one cube of the save on this cube's item.</summary>
        public void DoUnlock(SaveGame save)
        {
            if (Item == null || save == null || IsUnlocked(save))
                return;

            save.VaultItemsUnlocked.Add(Item.ID);
            save.CubesSpent++;
            SetLockState(true);
        }

        public LocID GetTitle(SaveGame save)
        {
            return Item.VaultTitle;
        }

        public LocID GetDescription(SaveGame save)
        {
            return Item.VaultDescription;
        }
    }
}
