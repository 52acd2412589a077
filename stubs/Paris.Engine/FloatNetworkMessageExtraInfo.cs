// Stand-in for the game engine: a message payload holding one float.
using System.IO;

namespace Paris.Engine
{
    public class FloatNetworkMessageExtraInfo : NetworkMessageExtraInfo
    {
        public FloatNetworkMessageExtraInfo()
        {
        }

        public FloatNetworkMessageExtraInfo(float value)
        {
            Value = value;
        }

        public float Value { get; set; }

        public override byte ExtraInfoType { get { return 2; } }

        public override void ReadPacket(BinaryReader packetReader)
        {
            Value = packetReader.ReadSingle();
        }

        public override void WritePacket(BinaryWriter packetWriter)
        {
            packetWriter.Write(Value);
        }
    }
}
