// Stand-in for the game engine: the payload of the message that an object was thrown into a pit, naming who threw it.
using Paris.Engine.Messaging;

namespace Paris.Engine
{
    public class TossedInPitExtraInfo : MessageExtraInfo
    {
        public TossedInPitExtraInfo(GameObject2d thrower)
        {
            Thrower = thrower;
        }

        public GameObject2d Thrower { get; }
    }
}
