/*
 * Serializes an EnemySpawnerComplex after the base enemy fields, covering its split, teleport and
 * transform settings. Read and Write call the base class first and then visit the same fields in
 * the same order. Animations go through BinaryContentManager.Singleton, the TeleportBehavior enum
 * is stored as an Int32, and strings are length-prefixed with null written as empty.
 * GetDependencies lists this read/writer and the TeleportBehavior enum.
 */
using System.Collections.Generic;
using Paris.Game.Data;
using Microsoft.Xna.Framework;
using Paris.Engine.BinaryContent;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Types;
using System.IO;
using Paris.Engine;
using Paris.Engine.Data;

namespace ParisSerializer
{
    /// <summary>
    /// Serializer/Read Writer for EnemySpawnerComplexReadWriter
    /// </summary>
    public class EnemySpawnerComplexReadWriter : EnemyReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.Actor.EnemySpawnerComplex).AssemblyQualifiedName;
        }
        public override int VERSION
        {
            get
            {
                return -2061494870;
            }
        }
        /// <summary>
        /// Read method for -EnemySpawnerComplex-
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            // Creates an EnemySpawnerComplex when obj is null; otherwise fills the object passed
            // in.
            if (obj == null)
            {
                obj = new Paris.Game.Actor.EnemySpawnerComplex();
            }
            base.Read(reader, ref obj);
            var reading = (Paris.Game.Actor.EnemySpawnerComplex)obj;
            // BinaryReader reads each bool as one byte, matching BinaryWriter.
            reading.CanSplit = reader.ReadBoolean();
            reading.CanTransform = reader.ReadBoolean();
            reading.MaxSplitTimes = reader.ReadInt32();
            {
                // SplitActorImpulse is X, Y, Z, 12 bytes.
                float x = reader.ReadSingle();
                float y = reader.ReadSingle();
                float z = reader.ReadSingle();
                reading.SplitActorImpulse = new Vector3(x, y, z);
            }
            reading.SplitAfterTime = reader.ReadSingle();
            // SplitAnim and SplitPostAnim sit on either side of SplitObjectID, so the string must
            // be read between them exactly where Write emits it.
            reading.SplitAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            reading.SplitObjectID = reader.ReadString();
            reading.SplitPostAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            reading.TeleportAfterSecondsByPlayer = reader.ReadSingle();
            reading.TeleportAfterSecondsByPlayerRetry = reader.ReadSingle();
            // The enum is read as Int32; any integer value is accepted by the cast.
            reading.TeleportBehaviorType = (Paris.Game.Actor.EnemySpawnerComplex.TeleportBehavior)reader.ReadInt32();
            reading.TeleportChance = reader.ReadSingle();
            reading.TeleportChanceIncrease = reader.ReadSingle();
            reading.TeleportCheckDistance = reader.ReadSingle();
            reading.TeleportCooldown = reader.ReadSingle();
            // The in and out animations follow four teleport floats, in the order Write saves
            // them.
            reading.TeleportInAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            reading.TeleportOutAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            {
                // TranformedActorImpulse is X, Y, Z, 12 bytes.
                float x = reader.ReadSingle();
                float y = reader.ReadSingle();
                float z = reader.ReadSingle();
                reading.TranformedActorImpulse = new Vector3(x, y, z);
            }
            reading.TransformAfterTime = reader.ReadSingle();
            reading.TransformAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            // A TransformObjectID that was null when written comes back as an empty string.
            reading.TransformObjectID = reader.ReadString();
            reading.TransformPostAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
        }
        /// <summary>
        /// Write method for -EnemySpawnerComplex-
        /// </summary>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            var writing = (Paris.Game.Actor.EnemySpawnerComplex)obj;
            writer.Write(writing.CanSplit);
            writer.Write(writing.CanTransform);
            writer.Write(writing.MaxSplitTimes);
            writer.Write(writing.SplitActorImpulse.X);
            writer.Write(writing.SplitActorImpulse.Y);
            writer.Write(writing.SplitActorImpulse.Z);
            writer.Write(writing.SplitAfterTime);
            BinaryContentManager.Singleton.Save(writer, writing.SplitAnim, null);
            writer.Write(((writing.SplitObjectID == null)? "" : writing.SplitObjectID));
            BinaryContentManager.Singleton.Save(writer, writing.SplitPostAnim, null);
            writer.Write(writing.TeleportAfterSecondsByPlayer);
            writer.Write(writing.TeleportAfterSecondsByPlayerRetry);
            // Cast to int so the enum takes 4 bytes, matching ReadInt32.
            writer.Write((int)writing.TeleportBehaviorType);
            writer.Write(writing.TeleportChance);
            writer.Write(writing.TeleportChanceIncrease);
            writer.Write(writing.TeleportCheckDistance);
            writer.Write(writing.TeleportCooldown);
            BinaryContentManager.Singleton.Save(writer, writing.TeleportInAnimation, null);
            BinaryContentManager.Singleton.Save(writer, writing.TeleportOutAnimation, null);
            writer.Write(writing.TranformedActorImpulse.X);
            writer.Write(writing.TranformedActorImpulse.Y);
            writer.Write(writing.TranformedActorImpulse.Z);
            writer.Write(writing.TransformAfterTime);
            BinaryContentManager.Singleton.Save(writer, writing.TransformAnim, null);
            writer.Write(((writing.TransformObjectID == null)? "" : writing.TransformObjectID));
            BinaryContentManager.Singleton.Save(writer, writing.TransformPostAnim, null);
        }
        /// <summary>
        /// Appends this read/writer and the TeleportBehavior enum type to the base list.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            var castedObj = (Paris.Game.Actor.EnemySpawnerComplex)obj;
            var ret = base.GetDependencies(obj);
            ret.Add(typeof(EnemySpawnerComplexReadWriter).AssemblyQualifiedName);
            ret.Add(typeof(Paris.Game.Actor.EnemySpawnerComplex.TeleportBehavior).AssemblyQualifiedName);
            return ret;
        }
    }
}
