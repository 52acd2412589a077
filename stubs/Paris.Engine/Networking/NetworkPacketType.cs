// Stand-in for the game engine: the kinds of packet the game sends (the packet's first byte).
namespace Paris.Engine.Networking
{
    public enum NetworkPacketType : byte
    {
        CarryData
    }
}
