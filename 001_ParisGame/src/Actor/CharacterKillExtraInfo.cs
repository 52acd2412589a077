/*
 * Carries the killed character inside a network message: WritePacket puts only its game-object
 * reference on the wire, and ReadPacket turns that reference back into a Character.
 */
using System.IO;
using Paris.Engine;
using Paris.Engine.Helper;

namespace Paris.Game.Actor
{
    /// <summary>
    /// Tells listeners that a character was killed.
    /// </summary>
    public class CharacterKillExtraInfo : NetworkMessageExtraInfo
    {
        public Character Character { get; set; }

        public override byte ExtraInfoType => (byte)GameNetworkMessageExtraInfoType.CharacterKill;

        public CharacterKillExtraInfo() { }

        public CharacterKillExtraInfo(Character character)
        {
            Character = character;
        }

        public override void ReadPacket(BinaryReader packetReader)
        {
            // The as cast leaves Character null, rather than throwing, when the resolved object is
            // not a Character.
            Character = NetworkHelper.ReadGORef(packetReader) as Character;
        }

        public override void WritePacket(BinaryWriter packetWriter)
        {
            NetworkHelper.WriteGORef(packetWriter, Character);
        }
    }
}
