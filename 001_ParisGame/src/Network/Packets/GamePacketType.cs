/*
 * Game packet types at 20 and 21, with Count at 22, one past them.
 */
namespace Paris.Game.Network.Packets
{
    public enum GamePacketType
    {
        SwitchToStage = 20,
        UpdatePlayerInfo = 21,
        Count = 22
    }
}
