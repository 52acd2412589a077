// Stand-in for the game engine: the kinds of packet that carry a message (the packet's first byte).
namespace Paris.Engine.Networking
{
    public enum MessageFlag : byte
    {
        ContextMessage
    }
}
