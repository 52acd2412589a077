/*
 * Carries a spinning projectile and a 2D offset as message extra info of type 27. WritePacket
 * sends the projectile as a game object reference and then the offset through NetworkHelper, and
 * ReadPacket reads them back in the same order.
 */
using Paris.Engine;
using Paris.Engine.Helper;
using Paris.Engine.Messaging;
using Microsoft.Xna.Framework;
using Paris.Game.Attacks;
using System.IO;

namespace Paris.Game {
    // Back up information for a spin projectile shot so that it can be replicated locally by non-authoritative clients.
    public class SpinProjectileShootMessageExtraInfo : NetworkMessageExtraInfo {
        public GameObject2d Projectile { get; set; }
        public Vector2 Offset;
        /// <summary>
        /// This code sets this payload apart from types 26 and 28 used by the challenge attack and
        /// projectile target info.
        /// </summary>
        public override byte ExtraInfoType => 27;

        public SpinProjectileShootMessageExtraInfo() { }
        public SpinProjectileShootMessageExtraInfo(GameObject2d projectile, Vector2 offset) {
            Projectile = projectile;
            Offset = offset;
        }
        public override void ReadPacket(BinaryReader packetReader) {
            Projectile = NetworkHelper.ReadGORef(packetReader);
            Offset = NetworkHelper.ReadVector2(packetReader);
        }
        public override void WritePacket(BinaryWriter packetWriter) {
            NetworkHelper.WriteGORef(packetWriter, Projectile);
            NetworkHelper.Write(packetWriter, Offset);
        }
    }
}
