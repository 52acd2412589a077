// Stand-in for the game engine: a string ID whose entry is found by index in its collection.
namespace Paris.Engine
{
    public class CollectionIDStringIndexed : CollectionIDString
    {
        public CollectionIDStringIndexed()
        {
        }

        public CollectionIDStringIndexed(string id) : base(id)
        {
        }

        /// <summary>Index of the entry in its collection, or -1 when the collection has no such entry.</summary>
        public virtual int Index { get { return -1; } }

        public bool IsValid { get { return !IsEmpty && Index >= 0; } }
    }
}
