using Paris.Engine;

namespace Paris.Game.DLC
{
    /// <summary>
    /// Names a downloadable content by its name. Whether it is unlocked is the platform's answer.
    /// </summary>
    public class DLCId : CollectionIDStringIndexed
    {
        public DLCId()
        {
        }

        public DLCId(string id) : base(id)
        {
        }

        /// <summary>Whether the player owns this content, as the platform answers.</summary>
        public bool IsUnlocked()
        {
            return GameDLCManager.Singleton.IsUnlocked(ID);
        }
    }
}
