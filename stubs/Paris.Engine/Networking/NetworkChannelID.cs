// Stand-in for the game engine: names a network channel (only the fields its read-writer stores).
namespace Paris.Engine.Networking
{
    public class NetworkChannelID : CollectionIDStringIndexed
    {
    }
}
