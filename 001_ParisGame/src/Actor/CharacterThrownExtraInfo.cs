/*
 * Carries a throw over the network: the thrown character, a 2D direction, a 3D start position and
 * an optional attack. WritePacket and ReadPacket must keep the same field order, since the reader
 * takes values by position: reference, two floats, three floats, a presence flag, then the attack
 * GUID string.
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
    /// Tells the peers that a character threw the one it held: the victim, the throw direction,
    /// where the victim starts from and the throw attack.
    /// </summary>
    public class CharacterThrownExtraInfo : NetworkMessageExtraInfo
    {
        public Character Target { get; set; }
        public Vector2 Direction { get; set; }
        public Vector3 Position { get; set; }
        public AttackStats Attack { get; set; }

        public override byte ExtraInfoType => (byte)GameNetworkMessageExtraInfoType.CharacterThrown;

        public CharacterThrownExtraInfo() { }

        public CharacterThrownExtraInfo(Character target, Vector2 direction, Vector3 position, AttackStats attack)
        {
            Target = target;
            Direction = direction;
            Position = position;
            Attack = attack;
        }

        public override void ReadPacket(BinaryReader packetReader)
        {
            Target = NetworkHelper.ReadGORef(packetReader) as Character;
            // C# evaluates arguments left to right, so X is read before Y, matching the write
            // order; the Position line relies on the same rule.
            Direction = new Vector2(packetReader.ReadSingle(), packetReader.ReadSingle());
            Position = new Vector3(packetReader.ReadSingle(), packetReader.ReadSingle(), packetReader.ReadSingle());
            Attack = packetReader.ReadBoolean() ? AttackList.Singleton.GetAttack(new Guid(packetReader.ReadString())) : null;
        }

        public override void WritePacket(BinaryWriter packetWriter)
        {
            NetworkHelper.WriteGORef(packetWriter, Target);
            packetWriter.Write(Direction.X);
            packetWriter.Write(Direction.Y);
            packetWriter.Write(Position.X);
            packetWriter.Write(Position.Y);
            packetWriter.Write(Position.Z);
            // The flag lets a null attack go out as a single false byte; the reader then skips the
            // GUID string and sets Attack to null.
            packetWriter.Write(Attack != null);
            if (Attack != null)
                packetWriter.Write(Attack.ID.ToString());
        }
    }
}
