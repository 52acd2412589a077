/*
 * Serializes a projectile spawn in a fixed order: the id as 16 raw bytes, then the attack as its
 * ID string, then position and direction as float triples. Next comes a count followed by
 * references to the objects to ignore, and last the user value. ReadPacket reads exactly what
 * WritePacket writes. The derived spawn message appends its own fields after these. The Vector3
 * helpers are protected so that derived messages write vectors the same way.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Helper;
using Paris.Game.Attacks;

namespace Paris.Game.Actor
{
    /// <summary>
    /// Tells the peers that a player shot a projectile, so they spawn it with the same id: the
    /// projectile attack, where, which way, what it must not hit, and its user value.
    /// </summary>
    public class ProjectileSpawnedExtraInfo : NetworkMessageExtraInfo
    {
        public Guid Id { get; set; }
        public ProjectileAttackStats Attack { get; set; }
        public Vector3 Position { get; set; }
        public Vector3 Direction { get; set; }
        public GameObject2d[] ObjectsToIgnore { get; set; }
        public int Userdata { get; set; }

        public override byte ExtraInfoType => (byte)GameNetworkMessageExtraInfoType.ProjectileSpawned;

        public ProjectileSpawnedExtraInfo() { }

        public ProjectileSpawnedExtraInfo(Guid id, ProjectileAttackStats attack, Vector3 position, Vector3 direction, GameObject2d[] objectsToIgnore, int userdata)
        {
            Id = id;
            Attack = attack;
            Position = position;
            Direction = direction;
            ObjectsToIgnore = objectsToIgnore;
            Userdata = userdata;
        }

        public override void ReadPacket(BinaryReader packetReader)
        {
            Id = new Guid(packetReader.ReadBytes(16));
            // The attack is looked up by ID in the global attack list. An ID that names no attack,
            // or names one that is not a projectile attack, leaves Attack null. A null Attack is
            // written as the empty Guid's string.
            Attack = AttackList.Singleton.GetAttack(new Guid(packetReader.ReadString())) as ProjectileAttackStats;
            Position = ReadVector3(packetReader);
            Direction = ReadVector3(packetReader);
            int count = packetReader.ReadInt32();
            // A count of -1 stands for a null array, so null and empty arrays stay apart across
            // the round trip. A count of -1 reads back as null, and a count of 0 reads back as an
            // empty array.
            ObjectsToIgnore = count < 0 ? null : new GameObject2d[count];
            for (int i = 0; i < count; ++i)
                ObjectsToIgnore[i] = NetworkHelper.ReadGORef(packetReader) as GameObject2d;
            Userdata = packetReader.ReadInt32();
        }

        public override void WritePacket(BinaryWriter packetWriter)
        {
            packetWriter.Write(Id.ToByteArray());
            packetWriter.Write(Attack?.ID.ToString() ?? Guid.Empty.ToString());
            WriteVector3(packetWriter, Position);
            WriteVector3(packetWriter, Direction);
            packetWriter.Write(ObjectsToIgnore?.Length ?? -1);
            if (ObjectsToIgnore != null)
            {
                foreach (GameObject2d gameObject in ObjectsToIgnore)
                    NetworkHelper.WriteGORef(packetWriter, gameObject);
            }
            packetWriter.Write(Userdata);
        }

        protected static Vector3 ReadVector3(BinaryReader packetReader)
        {
            // Reads X, Y, Z in the order WriteVector3 writes them.
            return new Vector3(packetReader.ReadSingle(), packetReader.ReadSingle(), packetReader.ReadSingle());
        }

        protected static void WriteVector3(BinaryWriter packetWriter, Vector3 value)
        {
            packetWriter.Write(value.X);
            packetWriter.Write(value.Y);
            packetWriter.Write(value.Z);
        }
    }
}
