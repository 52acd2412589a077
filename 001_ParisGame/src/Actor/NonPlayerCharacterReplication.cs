/*
 * Carries network flags for a non-player character. WritePacket sends them and then clears them,
 * and ReadPacket reads the same three fields in the same order to decide whether a hit counts.
 */
using System.IO;
using Paris.Engine;
using Paris.Engine.Helper;

namespace Paris.Game.Actor {
    public abstract class NonPlayerCharacterReplication : CharacterReplication {
        public bool ForcePacketReplication;
        public bool SuggestForcePacketReplicationForKnockdown;

        public Character ForcePacketReplicationTo;

        public override void Reset() {
            base.Reset();
            ForcePacketReplication = false;
            SuggestForcePacketReplicationForKnockdown = false;
            ForcePacketReplicationTo = null;
        }

        /// <summary>
        /// Returns the force flag, or true when the character sent matches the instigator of the
        /// current received hit. The knockdown flag is read and dropped so the stream stays in
        /// step.
        /// </summary>
        public bool ReadPacket(BinaryReader packetReader, NonPlayerCharacter owner) {
            bool hasHit = packetReader.ReadBoolean();
            packetReader.ReadBoolean();
            Character hitInstigator = (Character) NetworkHelper.ReadGORef(packetReader);

            if (hitInstigator != null && owner.CurrentHitReceivedResult != null && hitInstigator == owner.CurrentHitReceivedResult.Instigator) {
                hasHit = true;
            }

            return hasHit;
        }

        public void WritePacket(BinaryWriter packetWriter) {
            packetWriter.Write(ForcePacketReplication);
            // Each value is cleared right after it is written, so a request goes out in only one
            // packet.
            ForcePacketReplication = false;

            packetWriter.Write(SuggestForcePacketReplicationForKnockdown);
            SuggestForcePacketReplicationForKnockdown = false;

            NetworkHelper.WriteGORef(packetWriter, ForcePacketReplicationTo);
            ForcePacketReplicationTo = null;
        }
    }
}
