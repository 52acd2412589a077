/*
 * Carries the player IDs taking part in a team special and a shared random value, as extra info on
 * a network message. WritePacket and ReadPacket use the same layout, in this order: one count
 * byte, that many ID bytes, then a four-byte int.
 */
using System.Collections.Generic;
using System.IO;
using Paris.Engine;

namespace Paris.Game.Actor
{
    /// <summary>
    /// Tells the players of a team special who takes part (their player IDs) and the random value
    /// all peers use for it.
    /// </summary>
    public class TeamSpecialExecuteExtraInfo : NetworkMessageExtraInfo
    {
        public List<byte> Values { get; set; } = new List<byte>();
        public int RandomValue { get; set; }

        public override byte ExtraInfoType => (byte)GameNetworkMessageExtraInfoType.TeamSpecialExecute;

        public TeamSpecialExecuteExtraInfo() { }

        public TeamSpecialExecuteExtraInfo(IEnumerable<byte> values, int randomValue)
        {
            // Copies the given IDs into a new list, so later changes to the caller's collection do
            // not reach the message.
            Values = new List<byte>(values);
            RandomValue = randomValue;
        }

        public override void ReadPacket(BinaryReader packetReader)
        {
            // The count fits in one byte, so it reads as 0 to 255. A count of zero gives an empty
            // list and goes straight on to the random value.
            int count = packetReader.ReadByte();
            Values = new List<byte>(count);
            for (int i = 0; i < count; ++i)
                Values.Add(packetReader.ReadByte());
            RandomValue = packetReader.ReadInt32();
        }

        public override void WritePacket(BinaryWriter packetWriter)
        {
            // Example: players 0 and 2 with random value 7 give the bytes 02 00 02, then 07 00 00
            // 00, because BinaryWriter writes the int little-endian.
            packetWriter.Write((byte)Values.Count);
            foreach (byte value in Values)
                packetWriter.Write(value);
            packetWriter.Write(RandomValue);
        }
    }
}
