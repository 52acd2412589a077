// Stand-in for the game engine: a message's payload naming a game object.
using System.IO;
using Paris.Engine.Helper;

namespace Paris.Engine.Messaging
{
    /// <summary>
    /// Carries a game object in a message; packets store it as NetworkHelper's object reference.
    /// </summary>
    public class GameObjectNetworkMessageExtraInfo : NetworkMessageExtraInfo
    {
        public GameObjectNetworkMessageExtraInfo()
        {
        }

        public GameObjectNetworkMessageExtraInfo(GameObject2d gameObject)
        {
            GameObject = gameObject;
        }

        public GameObject2d GameObject { get; set; }

        public override byte ExtraInfoType { get { return 3; } }

        public override void ReadPacket(BinaryReader packetReader)
        {
            GameObject = NetworkHelper.ReadGORef(packetReader);
        }

        public override void WritePacket(BinaryWriter packetWriter)
        {
            NetworkHelper.WriteGORef(packetWriter, GameObject);
        }
    }
}
