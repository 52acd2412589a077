/*
 * Adds three movement vectors to the spawn message and writes them after every base field.
 * Acceleration, Speed and MaxSpeed go in that order, each as three floats. The parameterless
 * constructor leaves all three at zero until ReadPacket fills them.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Game.Attacks;

namespace Paris.Game.Actor
{
    /// <summary>
    /// A projectile spawn told to the peers with its own movement: acceleration, speed and
    /// maximum speed besides what ProjectileSpawnedExtraInfo carries.
    /// </summary>
    public class ProjectileSpawnedExExtraInfo : ProjectileSpawnedExtraInfo
    {
        public Vector3 Acceleration { get; set; }
        public Vector3 Speed { get; set; }
        public Vector3 MaxSpeed { get; set; }

        public override byte ExtraInfoType => (byte)GameNetworkMessageExtraInfoType.ProjectileSpawnedEx;

        public ProjectileSpawnedExExtraInfo() { }

        /// <summary>
        /// The shared fields are handed to the base constructor, and this class stores only the
        /// three vectors.
        /// </summary>
        public ProjectileSpawnedExExtraInfo(Guid id, ProjectileAttackStats attack, Vector3 position, Vector3 direction, Vector3 acceleration, Vector3 speed, Vector3 maxSpeed, GameObject2d[] objectsToIgnore, int userdata)
            : base(id, attack, position, direction, objectsToIgnore, userdata)
        {
            Acceleration = acceleration;
            Speed = speed;
            MaxSpeed = maxSpeed;
        }

        public override void ReadPacket(BinaryReader packetReader)
        {
            // The base fields come first on the wire, so this call must stay before the vectors
            // are read. WritePacket mirrors the order.
            base.ReadPacket(packetReader);
            Acceleration = ReadVector3(packetReader);
            Speed = ReadVector3(packetReader);
            MaxSpeed = ReadVector3(packetReader);
        }

        public override void WritePacket(BinaryWriter packetWriter)
        {
            base.WritePacket(packetWriter);
            WriteVector3(packetWriter, Acceleration);
            WriteVector3(packetWriter, Speed);
            WriteVector3(packetWriter, MaxSpeed);
        }
    }
}
