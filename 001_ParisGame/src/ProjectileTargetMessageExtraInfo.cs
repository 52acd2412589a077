/*
 * Carries a projectile's homing target and maximum homing speed as message extra info of type 28,
 * written as an object reference followed by a float and read back in that same order.
 */
using Paris.Engine;
using Paris.Engine.Helper;
using Paris.Engine.Messaging;
using System.IO;

namespace Paris.Game {
    // Back up information for a projectile set target message.
    public class ProjectileTargetMessageExtraInfo : NetworkMessageExtraInfo {
        public GameObject2d Target { get; set; }
        public float MaxHomingSpeed;
        public override byte ExtraInfoType => 28;

        public ProjectileTargetMessageExtraInfo() { }
        public ProjectileTargetMessageExtraInfo(GameObject2d target, float maxHomingSpeed) {
            Target = target;
            MaxHomingSpeed = maxHomingSpeed;
        }
        public override void ReadPacket(BinaryReader packetReader) {
            Target = NetworkHelper.ReadGORef(packetReader);
            // Must follow the target reference, matching the order WritePacket writes.
            MaxHomingSpeed = packetReader.ReadSingle();
        }
        public override void WritePacket(BinaryWriter packetWriter) {
            NetworkHelper.WriteGORef(packetWriter, Target);
            packetWriter.Write(MaxHomingSpeed);
        }
    }
}
