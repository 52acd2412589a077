/*
 * Extends the spawned record with an optional hit. Its packet is the base's 44 bytes followed by a
 * presence flag and, when that flag is true, the hit's own serialized data. ReadPacket must
 * consume them in the same order.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Paris.Engine.Damage;
using Paris.Game.Combat;

namespace Paris.Game.Actor
{
    /// <summary>
    /// Tells the peers that an actor was spawned falling, with the hit that made it fall.
    /// </summary>
    public class ActorSpawnedFallingExtraInfo : ActorSpawnedExtraInfo
    {
        public AttackResult Result { get; set; }

        public override byte ExtraInfoType => (byte)GameNetworkMessageExtraInfoType.ActorSpawnedFalling;

        public ActorSpawnedFallingExtraInfo() { }

        public ActorSpawnedFallingExtraInfo(Guid id, Vector3 position, Vector3 direction, AttackResult result)
            : base(id, position, direction)
        {
            Result = result;
        }

        public override void ReadPacket(BinaryReader packetReader)
        {
            base.ReadPacket(packetReader);
            // A false flag leaves Result null and reads nothing further; a true one lets
            // AttackResultEx read its own fields.
            Result = packetReader.ReadBoolean() ? new AttackResultEx(packetReader) : null;
        }

        public override void WritePacket(BinaryWriter packetWriter)
        {
            base.WritePacket(packetWriter);
            // A Result that is not an AttackResultEx is written as absent (flag false), so the
            // receiver gets null for it.
            AttackResultEx result = Result as AttackResultEx;
            packetWriter.Write(result != null);
            result?.WritePacket(packetWriter);
        }
    }
}
