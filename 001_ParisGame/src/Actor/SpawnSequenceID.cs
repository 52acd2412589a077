/*
 * Holds a spawn sequence's Guid and resolves it to that sequence's position in the global spawn
 * sequence list; an empty Guid means no sequence is set.
 */
using Paris.Engine;

namespace Paris.Game.Actor
{
    /// <summary>
    /// Guid of a spawn sequence of the SpawnSequenceList.
    /// </summary>
    public class SpawnSequenceID : CollectionIDGuidIndexed
    {
        public SpawnSequenceID()
        {
        }

        public SpawnSequenceID(global::System.Guid id)
        {
            ID = id;
        }

        public bool IsEmpty => ID == global::System.Guid.Empty;

        /// <summary>
        /// Searches the list again on every read, giving -1 before the list exists or when no entry
        /// has this Guid.
        /// </summary>
        public override int Index => SpawnSequenceList.Singleton == null ? -1 : SpawnSequenceList.Singleton.GetIndex(ID);
    }
}
