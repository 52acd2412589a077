// Stand-in for the game engine: the engine's message kinds (the game's own start at GameMessageType's 33).
namespace Paris.Engine.Messaging
{
    public enum MessageType
    {
        PlaySpeechBubble
    }
}
