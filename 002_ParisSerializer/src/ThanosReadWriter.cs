/*
 * Serializes a Thanos boss to and from a binary stream on top of BossReadWriter. Read and Write
 * both let the base class handle the inherited fields first, then process Thanos's own fields in
 * one matching sequence. Vector fields are flattened into consecutive floats. Animation, attack,
 * sound and group IDs pass through BinaryContentManager.Singleton. GetDependencies adds this
 * serializer's type name to the base list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Paris.Game.Actor;
using Paris.Engine.BinaryContent;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Audio;
using Paris.Engine.Scene;
using Paris.Game.Attacks;
using Microsoft.Xna.Framework;

namespace ParisSerializer
{
    /// <summary>
    /// Class responsible for reading and writing a Thanos class data to/from a Binary data.
    /// </summary>
    public class ThanosReadWriter : BossReadWriter
    {
        /// <inheritdoc />
        public override string LinkedClass()
        {
            // Returns the assembly-qualified name of Thanos, the type this serializer handles.
            return typeof(Thanos).AssemblyQualifiedName;
        }

        /// <inheritdoc />
        public override int VERSION
        {
            get { return -1581147953; }
        }

        /// <inheritdoc />
        public override void Read(BinaryReader reader, ref object obj)
        {
            // Creates a new Thanos when none is supplied. Otherwise the given instance is filled
            // in place and returned through the ref parameter.
            if (obj == null)
            {
                obj = new Thanos();
            }
        
            // The base fields precede the Thanos fields in the stream, so they must be read first.
            base.Read(reader, ref obj);
        
            var actualObj = (Thanos)obj;
        
            // From here the reads must mirror Write field for field. Any mismatch misaligns every
            // value after it.
            actualObj.BlockAttackCountBeforeGrab = reader.ReadInt32();
            // CosmicDroneActor was written as "" when null, so a null value returns as an empty
            // string.
            actualObj.CosmicDroneActor = reader.ReadString();
            actualObj.DownGetupVulnerableAnim = (AnimationID) BinaryContentManager.Singleton.Read(reader);
            actualObj.EnergyBlastSFX = (SoundID) BinaryContentManager.Singleton.Read(reader);
            actualObj.GrabAttack = (AttackID) BinaryContentManager.Singleton.Read(reader);
            actualObj.ThroneHurtCameraShakeDuration = reader.ReadSingle();
            // The Vector2 is stored as X then Y. For example, an intensity of (2, 3) occupies 8
            // bytes, 2f followed by 3f, and is rebuilt here in that order.
            float ThroneHurtCameraShakeIntensityX = reader.ReadSingle();
            float ThroneHurtCameraShakeIntensityY = reader.ReadSingle();
            actualObj.ThroneHurtCameraShakeIntensity = new Vector2(ThroneHurtCameraShakeIntensityX, ThroneHurtCameraShakeIntensityY);
            actualObj.ThroneHurtDurationFactor = reader.ReadSingle();
            actualObj.ThroneHurtHopHopDuration = reader.ReadSingle();
            actualObj.ThroneHurtHopHopIntensity = reader.ReadSingle();
            actualObj.ThroneRetreatAnim = (AnimationID) BinaryContentManager.Singleton.Read(reader);
            actualObj.ThroneRetreatAnimStart = (AnimationID) BinaryContentManager.Singleton.Read(reader);
            actualObj.ThroneRetreatFailsafe = reader.ReadSingle();
            // The Vector3 is stored as three floats in X, Y, Z order and rebuilt from them.
            float ThroneRetreatHopPositionX = reader.ReadSingle();
            float ThroneRetreatHopPositionY = reader.ReadSingle();
            float ThroneRetreatHopPositionZ = reader.ReadSingle();
            actualObj.ThroneRetreatHopPosition = new Vector3(ThroneRetreatHopPositionX, ThroneRetreatHopPositionY, ThroneRetreatHopPositionZ);
            actualObj.TurretShootDelay = reader.ReadSingle();
            actualObj.TurretSummonDelay = reader.ReadSingle();
            // The ID is cast to GroupID, so the stored entry must have been saved as that type.
            actualObj.TurretSummonGroup = (GroupID) BinaryContentManager.Singleton.Read(reader);
            actualObj.VulnerableAnim = (AnimationID) BinaryContentManager.Singleton.Read(reader);
            actualObj.VulnerableDamageThreshold = reader.ReadInt32();
            actualObj.VulnerableDuration = reader.ReadSingle();
            actualObj.VulnerableHitstunAnim = (AnimationID) BinaryContentManager.Singleton.Read(reader);
            actualObj.VulnerableToIdleAnim = (AnimationID) BinaryContentManager.Singleton.Read(reader);
        
        }

        /// <inheritdoc />
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            // The base class writes the inherited fields before the Thanos fields, matching the
            // order Read consumes them.
            base.Write(writer, obj, writeType);
        
            var actualObj = (Thanos)obj;
        
            writer.Write(actualObj.BlockAttackCountBeforeGrab);
            // BinaryWriter.Write(string) rejects null, so null is replaced with an empty string.
            writer.Write(actualObj.CosmicDroneActor == null ? "" : actualObj.CosmicDroneActor);
            BinaryContentManager.Singleton.Save(writer, actualObj.DownGetupVulnerableAnim);
            BinaryContentManager.Singleton.Save(writer, actualObj.EnergyBlastSFX);
            BinaryContentManager.Singleton.Save(writer, actualObj.GrabAttack);
            writer.Write(actualObj.ThroneHurtCameraShakeDuration);
            // The vector is split into components because each Write call stores one float. Read
            // reassembles them in the same X, Y order.
            writer.Write(actualObj.ThroneHurtCameraShakeIntensity.X);
            writer.Write(actualObj.ThroneHurtCameraShakeIntensity.Y);
            writer.Write(actualObj.ThroneHurtDurationFactor);
            writer.Write(actualObj.ThroneHurtHopHopDuration);
            writer.Write(actualObj.ThroneHurtHopHopIntensity);
            BinaryContentManager.Singleton.Save(writer, actualObj.ThroneRetreatAnim);
            BinaryContentManager.Singleton.Save(writer, actualObj.ThroneRetreatAnimStart);
            writer.Write(actualObj.ThroneRetreatFailsafe);
            // Writes the three components as X, Y, Z, 12 bytes in all.
            writer.Write(actualObj.ThroneRetreatHopPosition.X);
            writer.Write(actualObj.ThroneRetreatHopPosition.Y);
            writer.Write(actualObj.ThroneRetreatHopPosition.Z);
            writer.Write(actualObj.TurretShootDelay);
            writer.Write(actualObj.TurretSummonDelay);
            BinaryContentManager.Singleton.Save(writer, actualObj.TurretSummonGroup);
            BinaryContentManager.Singleton.Save(writer, actualObj.VulnerableAnim);
            writer.Write(actualObj.VulnerableDamageThreshold);
            writer.Write(actualObj.VulnerableDuration);
            BinaryContentManager.Singleton.Save(writer, actualObj.VulnerableHitstunAnim);
            BinaryContentManager.Singleton.Save(writer, actualObj.VulnerableToIdleAnim);
        
        }

        /// <inheritdoc />
        /// <remarks> Find all the objects that are needed to serialize this object, e.g. Sprites, Textures, Animations... </remarks>
        public override List<String> GetDependencies(object obj)
        {
            var actualObj = (Thanos)obj;
        
        
            var list = base.GetDependencies(obj);
        
            // Adds this serializer's own assembly-qualified name to the base class's dependency
            // list. No Thanos field adds an entry.
            list.Add(typeof(ThanosReadWriter).AssemblyQualifiedName);  // Serializer itself
        
        
            return list;
        }
    }
}
