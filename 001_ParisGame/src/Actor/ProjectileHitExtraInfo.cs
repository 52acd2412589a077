/*
 * Sends the news of a projectile hit over the network. The projectile travels as a game object
 * reference. The result travels behind a presence flag, and only an AttackResultEx is written.
 * WritePacket and ReadPacket must keep the same field order.
 */
using System.IO;
using Paris.Engine;
using Paris.Engine.Damage;
using Paris.Engine.Helper;
using Paris.Game.Combat;

namespace Paris.Game.Actor
{
    /// <summary>
    /// Tells a projectile's owner that the projectile hit: which projectile, and the outcome.
    /// </summary>
    public class ProjectileHitExtraInfo : NetworkMessageExtraInfo
    {
        public Projectile Projectile { get; set; }

        public AttackResult Result { get; set; }

        public override byte ExtraInfoType => (byte)GameNetworkMessageExtraInfoType.ProjectileHit;

        public ProjectileHitExtraInfo() { }

        public ProjectileHitExtraInfo(Projectile projectile, AttackResult result)
        {
            Projectile = projectile;
            Result = result;
        }

        public override void ReadPacket(BinaryReader packetReader)
        {
            Projectile = NetworkHelper.ReadGORef(packetReader) as Projectile;
            // The flag decides whether a result follows. A Result that is not an AttackResultEx is
            // sent as absent, so the reader gets null.
            Result = packetReader.ReadBoolean() ? new AttackResultEx(packetReader) : null;
        }

        public override void WritePacket(BinaryWriter packetWriter)
        {
            NetworkHelper.WriteGORef(packetWriter, Projectile);
            AttackResultEx result = Result as AttackResultEx;
            packetWriter.Write(result != null);
            result?.WritePacket(packetWriter);
        }
    }
}
