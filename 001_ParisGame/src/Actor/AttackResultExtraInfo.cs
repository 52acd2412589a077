/*
 * Serializes a hit's outcome for its victim as a flat binary record. ReadPacket reads fields in
 * exactly the order WritePacket writes them: a presence flag with the optional hit, HP, HPLoss,
 * the dead flag, three position floats, the flip flag, then the reinforced loss. Changing one side
 * without the other shifts every later field.
 */
using System.IO;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Damage;
using Paris.Game.Combat;

namespace Paris.Game.Actor
{
    /// <summary>
    /// Tells listeners (HUD, challenges, achievements) how a hit ended for its victim: the
    /// result, the victim's HP afterwards and what it lost, and where the victim stands.
    /// </summary>
    public class AttackResultExtraInfo : NetworkMessageExtraInfo
    {
        public AttackResult Result { get; set; }
        public int HP { get; set; }
        public int HPLoss { get; set; }
        public bool IsDead { get; set; }
        public Vector3 Position { get; set; }
        public bool HorizontalFlipped { get; set; }
        public int ReinforcedHPLoss { get; set; }

        public AttackResultExtraInfo() { }

        /// <summary>
        /// reinforcedHPLoss defaults to 0 for hits that did not touch reinforced armor.
        /// Boss.InternalProcessAttackResult passes losses as the value before minus the value
        /// after, so 120 HP before and 90 after gives HPLoss 30.
        /// </summary>
        public AttackResultExtraInfo(AttackResult result, int hp, int hpLoss, bool isDead, Vector3 position, bool horizontalFlipped, int reinforcedHPLoss = 0)
        {
            Result = result;
            HP = hp;
            HPLoss = hpLoss;
            IsDead = isDead;
            Position = position;
            HorizontalFlipped = horizontalFlipped;
            ReinforcedHPLoss = reinforcedHPLoss;
        }

        public override void ReadPacket(BinaryReader packetReader)
        {
            // Null when the flag is false; otherwise AttackResultEx reads its own fields from the
            // same stream.
            Result = packetReader.ReadBoolean() ? new AttackResultEx(packetReader) : null;
            HP = packetReader.ReadInt32();
            HPLoss = packetReader.ReadInt32();
            IsDead = packetReader.ReadBoolean();
            Position = new Vector3(packetReader.ReadSingle(), packetReader.ReadSingle(), packetReader.ReadSingle());
            HorizontalFlipped = packetReader.ReadBoolean();
            ReinforcedHPLoss = packetReader.ReadInt32();
        }

        public override void WritePacket(BinaryWriter packetWriter)
        {
            // Only an AttackResultEx can be serialized; any other AttackResult goes out as absent
            // and is read back as null.
            AttackResultEx result = Result as AttackResultEx;
            packetWriter.Write(result != null);
            result?.WritePacket(packetWriter);
            packetWriter.Write(HP);
            packetWriter.Write(HPLoss);
            packetWriter.Write(IsDead);
            // X, Y, Z are written in the order the Vector3 constructor in ReadPacket reads them
            // back.
            packetWriter.Write(Position.X);
            packetWriter.Write(Position.Y);
            packetWriter.Write(Position.Z);
            packetWriter.Write(HorizontalFlipped);
            packetWriter.Write(ReinforcedHPLoss);
        }
    }
}
