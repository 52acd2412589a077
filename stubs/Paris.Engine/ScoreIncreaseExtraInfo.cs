// Stand-in for the game engine: the payload of a message that gives a player score, and whether a score popup shows it.
using System.IO;

namespace Paris.Engine
{
    public class ScoreIncreaseExtraInfo : NetworkMessageExtraInfo
    {
        public ScoreIncreaseExtraInfo()
        {
        }

        public ScoreIncreaseExtraInfo(int value, bool spawnScorePopup)
        {
            Value = value;
            SpawnScorePopup = spawnScorePopup;
        }

        public int Value { get; set; }

        public bool SpawnScorePopup { get; set; }

        public override void ReadPacket(BinaryReader packetReader)
        {
            Value = packetReader.ReadInt32();
            SpawnScorePopup = packetReader.ReadBoolean();
        }

        public override void WritePacket(BinaryWriter packetWriter)
        {
            packetWriter.Write(Value);
            packetWriter.Write(SpawnScorePopup);
        }
    }
}
