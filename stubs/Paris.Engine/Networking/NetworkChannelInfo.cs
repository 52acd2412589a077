// Stand-in for the game engine: a named network channel (its number).
namespace Paris.Engine.Networking
{
    public class NetworkChannelInfo
    {
        public byte Channel { get; set; }

        public string Name { get; set; } = "";
    }
}
