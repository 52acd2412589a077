/*
 * Carries a spawned actor's id and placement between peers as a fixed binary record. WritePacket
 * and ReadPacket must stay mirror images: 16 Guid bytes, then position and direction as three
 * 4-byte floats each, then a 32-bit Value, 44 bytes in all.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Paris.Engine;

namespace Paris.Game.Actor
{
    /// <summary>
    /// Tells the peers that a spawner brought an actor into the scene: the actor's id, where,
    /// which way it faces, and a value of the spawner's own.
    /// </summary>
    public class ActorSpawnedExtraInfo : NetworkMessageExtraInfo
    {
        public Guid ID { get; set; }
        public Vector3 Position { get; set; }
        public Vector3 Direction { get; set; }
        public int Value { get; set; }

        public override byte ExtraInfoType => (byte)GameNetworkMessageExtraInfoType.ActorSpawned;

        /// <summary>
        /// Leaves every field at its default so that ReadPacket can fill them from the stream.
        /// </summary>
        public ActorSpawnedExtraInfo() { }

        /// <summary>
        /// value defaults to 0 when the spawner has no value of its own to pass.
        /// </summary>
        public ActorSpawnedExtraInfo(Guid id, Vector3 position, Vector3 direction, int value = 0)
        {
            ID = id;
            Position = position;
            Direction = direction;
            Value = value;
        }

        public override void ReadPacket(BinaryReader packetReader)
        {
            // The Guid constructor over 16 bytes inverts ToByteArray, so the id comes back exactly
            // as written.
            ID = new Guid(packetReader.ReadBytes(16));
            // C# evaluates arguments left to right, so the three reads map to X, Y, Z in the order
            // WritePacket wrote them.
            Position = new Vector3(packetReader.ReadSingle(), packetReader.ReadSingle(), packetReader.ReadSingle());
            Direction = new Vector3(packetReader.ReadSingle(), packetReader.ReadSingle(), packetReader.ReadSingle());
            Value = packetReader.ReadInt32();
        }

        public override void WritePacket(BinaryWriter packetWriter)
        {
            packetWriter.Write(ID.ToByteArray());
            packetWriter.Write(Position.X);
            packetWriter.Write(Position.Y);
            packetWriter.Write(Position.Z);
            packetWriter.Write(Direction.X);
            packetWriter.Write(Direction.Y);
            packetWriter.Write(Direction.Z);
            // Value is the last field; a subclass appends its own data after it, as the falling
            // variant does.
            packetWriter.Write(Value);
        }
    }
}
