using System;
using System.IO;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Damage;
using Paris.Engine.Helper;
using Paris.Engine.GameObject;
using Paris.Game.Attacks;
using Paris.Game.Damage;

namespace Paris.Game.Combat
{
    /// <summary>
    /// The outcome of a game attack on a victim: the engine's result plus the hit direction, the
    /// overlap of the boxes that met (where the hit effect goes) and the shield outcome.
    /// </summary>
    public class AttackResultEx : AttackResult
    {
        /// <summary>Result values of a plain hit.</summary>
        public static class HitResult
        {
            public const int Normal = 1;
        }

        /// <summary>Result values the game adds after AttackResultTypeEx.</summary>
        public static class Type
        {
            public const int RecentlyHitWithForceBehind = (int)AttackResultTypeEx.Custom;
        }

        public AttackResultEx(GameObject2d victim, DamageInfo damageInfo = null)
        {
            Victim = victim;
            DamageInfo = damageInfo;
            Instigator = damageInfo?.Owner;
        }

        /// <summary>Reads a result written by WritePacket.</summary>
        public AttackResultEx(BinaryReader packetReader)
        {
            Result = packetReader.ReadInt32();
            Victim = NetworkHelper.ReadGORef(packetReader) as GameObject2d;
            Instigator = NetworkHelper.ReadGORef(packetReader) as GameObject2d;
            Normal = new Vector3(packetReader.ReadSingle(), packetReader.ReadSingle(), packetReader.ReadSingle());
            Overlap = new Rectangle(packetReader.ReadInt32(), packetReader.ReadInt32(), packetReader.ReadInt32(), packetReader.ReadInt32());
            DamageDone = packetReader.ReadSingle();
            PassedThroughShield = packetReader.ReadBoolean();
            WasOnGround = packetReader.ReadBoolean();
            if (packetReader.ReadBoolean())
            {
                DamageInfoEx damageInfo = new DamageInfoEx(Instigator);
                damageInfo.Setup(AttackList.Singleton.GetAttack(new Guid(packetReader.ReadString())));
                DamageInfo = damageInfo;
            }
        }

        public DamageInfoEx DamageInfoEx => DamageInfo as DamageInfoEx;

        /// <summary>Direction the victim is pushed (X sign) by the hit.</summary>
        public Vector3 Normal { get; set; }

        /// <summary>Where the attack box and the vulnerability box met.</summary>
        public Rectangle Overlap { get; set; }

        public bool PassedThroughShield { get; set; }

        public bool WasOnGround { get; set; }

        public void WritePacket(BinaryWriter packetWriter)
        {
            packetWriter.Write(Result);
            NetworkHelper.WriteGORef(packetWriter, Victim);
            NetworkHelper.WriteGORef(packetWriter, Instigator);
            packetWriter.Write(Normal.X);
            packetWriter.Write(Normal.Y);
            packetWriter.Write(Normal.Z);
            packetWriter.Write(Overlap.X);
            packetWriter.Write(Overlap.Y);
            packetWriter.Write(Overlap.Width);
            packetWriter.Write(Overlap.Height);
            packetWriter.Write(DamageDone);
            packetWriter.Write(PassedThroughShield);
            packetWriter.Write(WasOnGround);
            AttackStats attack = DamageInfoEx?.Attack;
            packetWriter.Write(attack != null);
            if (attack != null)
                packetWriter.Write(attack.ID.ToString());
        }

        /// <summary>
        /// Spawns the hit effect at the centre of the overlap. The project names no hit effect
        /// (it is editor content), so nothing is spawned.
        /// </summary>
        public void SpawnHitFX()
        {
        }

        /// <summary>
        /// Sign (-1 or 1) of the direction a victim is pushed, as the attack's hit direction
        /// reaction asks; defaultSign when it depends on the positions and they give none.
        /// </summary>
        public static float GetHitDirection(HitDirectionReaction reaction, GameObject2d instigator, GameObject2d victim, int defaultSign)
        {
            float instigatorFacing = instigator is AnimatedGameObject animatedInstigator ? (animatedInstigator.HorizontalFlipped ? -1.0f : 1.0f) : defaultSign;
            switch (reaction)
            {
                case HitDirectionReaction.FacingDir:
                    return instigatorFacing;
                case HitDirectionReaction.InvFacingDir:
                    return -instigatorFacing;
                case HitDirectionReaction.VictimBackwards:
                    return victim is AnimatedGameObject animatedVictim ? (animatedVictim.HorizontalFlipped ? 1.0f : -1.0f) : defaultSign;
                case HitDirectionReaction.AlwaysLeft:
                    return -1.0f;
                case HitDirectionReaction.AlwaysRight:
                    return 1.0f;
                case HitDirectionReaction.DisplacementDirection:
                case HitDirectionReaction.RelativeToPivot:
                default:
                    if (instigator == null || victim == null || instigator.Position.X == victim.Position.X)
                        return defaultSign == 0 ? instigatorFacing : defaultSign;
                    return Math.Sign(victim.Position.X - instigator.Position.X);
            }
        }
    }
}
