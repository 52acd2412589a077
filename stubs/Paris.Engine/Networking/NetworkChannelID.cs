// Stand-in for the game engine: network channel id, as its read-writer (NetworkChannelIDReadWriter.cs) stores it.
namespace Paris.Engine.Networking
{
    public class NetworkChannelID : Paris.Engine.CollectionIDStringIndexed
    {
    }
}
