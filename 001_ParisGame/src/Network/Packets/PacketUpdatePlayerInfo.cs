using Paris.Game.Data;

namespace Paris.Game.Network.Packets
{
    /// <summary>
    /// The packet (GamePacketType.UpdatePlayerInfo) a player sends its peers when part of its player
    /// info changes.
    /// </summary>
    public static class PacketUpdatePlayerInfo
    {
        /// <summary>The player whose info changed and which parts of it (a PlayerInfoToUpdate mask).</summary>
        public class UpdatePlayerInfo
        {
            public GamePlayerInfo PlayerInfo { get; }

            public PlayerInfoToUpdate InfoToUpdate { get; }

            public UpdatePlayerInfo(GamePlayerInfo playerInfo, PlayerInfoToUpdate infoToUpdate)
            {
                PlayerInfo = playerInfo;
                InfoToUpdate = infoToUpdate;
            }
        }
    }
}
