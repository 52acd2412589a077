using Paris.Engine.Localisation;
using Paris.Engine.Menu.Control;
using Paris.Engine.Player;
using Paris.Game.Data;

namespace Paris.Game.Menu.Control
{
    /// <summary>
    /// An entry of the corps files list: one file, numbered from 1 in the list's order. A file that
    /// names a vault item is unlocked once the local host's save has unlocked that item; a file that
    /// names none is open from the start.
    /// </summary>
    public class CorpsFileSelectionItem : SelectionItem
    {
        public CorpsFileSelectionItem(CorpsFileInfo fileInfo, int index)
        {
            FileInfo = fileInfo;
            FileNumber = index + 1;
        }

        public CorpsFileInfo FileInfo { get; private set; }

        public int FileNumber { get; private set; }

        public LocID GetTitle()
        {
            return FileInfo.FileName;
        }

        public bool IsUnlocked()
        {
            if (FileInfo.UnlockedByCube == null || FileInfo.UnlockedByCube.ID == global::System.Guid.Empty)
                return true;

            SaveGame save = PlayerManager.Singleton.LocalHostPlayer?.Save as SaveGame;
            return save != null && save.VaultItemsUnlocked.Contains(FileInfo.UnlockedByCube.ID);
        }

        /// <summary>A file is new when it was earned in the vault rather than open from the start.</summary>
        public bool IsNew()
        {
            return FileInfo.UnlockedByCube != null && FileInfo.UnlockedByCube.ID != global::System.Guid.Empty;
        }
    }
}
