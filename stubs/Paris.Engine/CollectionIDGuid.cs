// Stand-in for the game engine: the base of IDs that name an entry of a collection by a Guid.
namespace Paris.Engine
{
    public class CollectionIDGuid : CollectionID<System.Guid>
    {
    }
}
