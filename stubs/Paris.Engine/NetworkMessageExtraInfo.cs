// Stand-in for the game engine: a message payload that can be written to and read from a network packet.
using System.IO;
using Paris.Engine.Messaging;

namespace Paris.Engine
{
    public class NetworkMessageExtraInfo : MessageExtraInfo
    {
        /// <summary>Names the payload's class in a packet; unique per class.</summary>
        public virtual byte ExtraInfoType { get { return 0; } }

        public virtual void ReadPacket(BinaryReader packetReader)
        {
        }

        public virtual void WritePacket(BinaryWriter packetWriter)
        {
        }
    }
}
