// Stand-in for the game engine: a message payload holding one Vector3.
using System.IO;
using Microsoft.Xna.Framework;
using Paris.Engine.Helper;

namespace Paris.Engine.Data
{
    public class Vector3NetworkMessageExtraInfo : NetworkMessageExtraInfo
    {
        public Vector3NetworkMessageExtraInfo()
        {
        }

        public Vector3NetworkMessageExtraInfo(Vector3 value)
        {
            Value = value;
        }

        public Vector3 Value { get; set; }

        public override byte ExtraInfoType { get { return 4; } }

        public override void ReadPacket(BinaryReader packetReader)
        {
            Value = packetReader.ReadVector3();
        }

        public override void WritePacket(BinaryWriter packetWriter)
        {
            NetworkHelper.Write(packetWriter, Value);
        }
    }
}
