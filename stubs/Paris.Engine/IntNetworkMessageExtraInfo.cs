// Stand-in for the game engine: a message payload holding one int.
using System.IO;

namespace Paris.Engine
{
    /// <summary>
    /// Carries one int in a message, packed as four bytes.
    /// </summary>
    public class IntNetworkMessageExtraInfo : NetworkMessageExtraInfo
    {
        public IntNetworkMessageExtraInfo()
        {
        }

        public IntNetworkMessageExtraInfo(int value)
        {
            Value = value;
        }

        public int Value { get; set; }

        public override byte ExtraInfoType { get { return 1; } }

        public override void ReadPacket(BinaryReader packetReader)
        {
            Value = packetReader.ReadInt32();
        }

        public override void WritePacket(BinaryWriter packetWriter)
        {
            packetWriter.Write(Value);
        }
    }
}
