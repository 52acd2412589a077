// Stand-in for the game engine: a message payload naming a player (by its player ID in packets).
using System.IO;
using Paris.Engine.Player;

namespace Paris.Engine.Networking
{
    public class PlayerNetworkMessageExtraInfo : NetworkMessageExtraInfo
    {
        public PlayerInfo PlayerInfo { get; set; }

        public override byte ExtraInfoType { get { return 5; } }

        public override void ReadPacket(BinaryReader packetReader)
        {
            PlayerInfo = PlayerManager.Singleton.GetPlayerByID(packetReader.ReadByte());
        }

        public override void WritePacket(BinaryWriter packetWriter)
        {
            packetWriter.Write(PlayerInfo != null ? PlayerInfo.PlayerID : byte.MaxValue);
        }
    }
}
