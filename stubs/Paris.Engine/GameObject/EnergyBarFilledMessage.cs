// Stand-in for the game engine: the payload of the message that a player's energy filled one more bar.
using Paris.Engine.Messaging;
using Paris.Engine.Player;

namespace Paris.Engine.GameObject
{
    public class EnergyBarFilledMessage : MessageExtraInfo
    {
        public EnergyBarFilledMessage(PlayerInfo player)
        {
            Player = player;
        }

        public PlayerInfo Player { get; }
    }
}
