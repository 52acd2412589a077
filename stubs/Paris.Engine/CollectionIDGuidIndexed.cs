// Stand-in for the game engine: a Guid ID whose entry is found by index in its collection.
using System;

namespace Paris.Engine
{
    public class CollectionIDGuidIndexed : CollectionIDGuid
    {
        /// <summary>Index of the entry in its collection, or -1 when the collection has no such entry.</summary>
        public virtual int Index { get { return -1; } }

        public bool IsValid { get { return ID != Guid.Empty && Index >= 0; } }

        /// <summary>True when the ID names no entry.</summary>
        public bool IsEmpty { get { return ID == Guid.Empty; } }
    }
}
