/*
 * Packs a victim, an attacker and an attack into message extra info of type 26. The two game
 * objects travel as references and the attack as its index in the AttackList singleton, so sender
 * and receiver must hold the same attack list in the same order. ReadPacket must read the fields
 * in the order WritePacket writes them.
 */
using Paris.Engine;
using Paris.Engine.Helper;
using Paris.Engine.Messaging;
using Paris.Game.Attacks;
using System.IO;

namespace Paris.Game {
    // Back up information for a challenge mode attack so that it can be replicated locally by non-authoritative clients.
    public class ChallengeAttackMessageExtraInfo : NetworkMessageExtraInfo {
        public GameObject2d Victim { get; set; }
        public GameObject2d Attacker { get; set; }
        public AttackStats Attack;
        public override byte ExtraInfoType => 26;

        public ChallengeAttackMessageExtraInfo() { }
        public ChallengeAttackMessageExtraInfo(GameObject2d victim, GameObject2d attacker, AttackStats attack) {
            Victim = victim;
            Attacker = attacker;
            Attack = attack;
        }
        public override void ReadPacket(BinaryReader packetReader) {
            Victim = NetworkHelper.ReadGORef(packetReader);
            Attacker = NetworkHelper.ReadGORef(packetReader);

            int attackIndex = packetReader.ReadInt32();
            Attack = AttackList.Singleton.GetAttackFromIndex(attackIndex);
        }
        public override void WritePacket(BinaryWriter packetWriter) {
            NetworkHelper.WriteGORef(packetWriter, Victim);
            NetworkHelper.WriteGORef(packetWriter, Attacker);
            // -1 stands for a null attack; it is sent as-is and handed to GetAttackFromIndex on
            // read.
            int index = -1;
            if (Attack != null) {
                index = AttackList.Singleton.GetIndex(Attack.ID);
            }
            packetWriter.Write(index);
        }
    }
}
