// Stand-in for the game engine: how a tinted flash animation repeats (the game names some ways twice).
namespace Paris.Engine.Effects
{
    public enum TintedFlashLoopType
    {
        Once,
        None = Once,
        Infinite,
        Forever = Infinite,
        PingPong,
        ForwardBackward = PingPong,
        HeartBeat
    }
}
