// Stand-in for the game engine: the base of a message's payload.
namespace Paris.Engine.Messaging
{
    public class MessageExtraInfo
    {
    }
}
