// Stand-in for the game engine: the payload of a room exit message: each player's delay ratio (0..1) before leaving.
using Paris.Engine.Messaging;

namespace Paris.Engine.Cutscenes
{
    public class RoomExitExtraInfo : MessageExtraInfo
    {
        public float[] PlayerDelays { get; set; }
    }
}
