// Stand-in for the game engine: the payload of a cheat message, naming the cheat by its ID.
using Paris.Engine.Messaging;

namespace Paris.Engine
{
    public class CheatMessageExtraInfo : MessageExtraInfo
    {
        public CheatMessageExtraInfo(int id)
        {
            ID = id;
        }

        public int ID { get; set; }
    }
}
