using System;
using System.Collections.Generic;
using Paris.Engine.Data;

namespace Paris.Game.Actor
{
    /// <summary>
    /// Every spawn sequence of the game. Global settings: the engine creates it at start; until
    /// then Singleton is null.
    /// </summary>
    public class SpawnSequenceList : EditorList<SpawnSequence>
    {
        public SpawnSequenceList()
        {
            Singleton = this;
        }

        public static SpawnSequenceList Singleton { get; private set; }

        /// <summary>Index of the sequence with this ID in Items, or -1.</summary>
        public int GetIndex(Guid id)
        {
            return Items.FindIndex(sequence => sequence != null && sequence.ID == id);
        }

        /// <summary>The sequence the ID names, or null when it is empty or not in the list.</summary>
        public SpawnSequence GetSpawnSequence(SpawnSequenceID id)
        {
            if (id == null)
            {
                return null;
            }
            int index = GetIndex(id.ID);
            return index >= 0 ? Items[index] : null;
        }
    }
}
