// Stand-in for the game engine: the message kinds the engine packs for the game. A packed message
// carries a cheat's activation (CheatMessageExtraInfo): the same message as CheatManagerActivated.
namespace Paris.Engine.Messaging
{
    public enum PkdMessageParameters
    {
        MESSAGE_PACKED = MessageType.CheatManagerActivated
    }
}
