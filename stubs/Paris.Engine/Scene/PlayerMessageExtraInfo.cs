// Stand-in for the game engine: the payload of a message about one player.
using Paris.Engine.Messaging;
using Paris.Engine.Player;

namespace Paris.Engine.Scene
{
    public class PlayerMessageExtraInfo : MessageExtraInfo
    {
        public PlayerInfo PlayerInfo { get; set; }
    }
}
