// Stand-in for the game engine: message kinds about game objects' gauges.
using Paris.Engine.Messaging;

namespace Paris.Engine.GameObject
{
    public static class MessageEvent
    {
        public const int EnergyBarFilled = MessageType.EnergyBarFilled;
    }
}
