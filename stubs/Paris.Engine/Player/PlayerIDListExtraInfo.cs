// Stand-in for the game engine: a message payload holding a list of player IDs.
using System.Collections.Generic;
using System.IO;

namespace Paris.Engine.Player
{
    /// <summary>
    /// Carries player IDs as a count byte, then one byte each; reading replaces any IDs held.
    /// </summary>
    public class PlayerIDListExtraInfo : NetworkMessageExtraInfo
    {
        public PlayerIDListExtraInfo()
        {
        }

        public PlayerIDListExtraInfo(IEnumerable<byte> values)
        {
            Values.AddRange(values);
        }

        public List<byte> Values { get; } = new List<byte>();

        public override byte ExtraInfoType { get { return 6; } }

        public override void ReadPacket(BinaryReader packetReader)
        {
            Values.Clear();
            int count = packetReader.ReadByte();
            for (int i = 0; i < count; i++)
                Values.Add(packetReader.ReadByte());
        }

        public override void WritePacket(BinaryWriter packetWriter)
        {
            packetWriter.Write((byte)Values.Count);
            foreach (byte value in Values)
                packetWriter.Write(value);
        }
    }
}
