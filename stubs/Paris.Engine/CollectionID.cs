// Stand-in for the game engine: the base of the IDs that name an entry of a collection by a key of type T.
namespace Paris.Engine
{
    public class CollectionID<T>
    {
        public T ID { get; set; }
    }
}
