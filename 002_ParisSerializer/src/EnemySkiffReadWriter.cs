/*
 * Converts an EnemySkiff to and from binary after the base enemy fields handled by
 * EnemyReadWriter. The skiff's fields follow in one fixed order shared by Read and Write: attack
 * settings, a Range, drop and pilot settings with their strings and impulse, and an enum stored as
 * its integer value. GetDependencies also lists the nested EDropType enum alongside this
 * read/writer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Paris.Game.Data;
using Microsoft.Xna.Framework;
using Paris.Engine.BinaryContent;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Types;
using System.IO;
using Paris.Engine;
using Paris.Engine.Data;
using Paris.Game.System.Attacks;
using Paris.Game.Attacks;
using Paris.Engine.Audio;

namespace ParisSerializer
{
    /// <summary>
    /// Serializer/Read Writer for EnemySkiffReadWriter
    /// </summary>
    public class EnemySkiffReadWriter : EnemyReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.Actor.EnemySkiff).AssemblyQualifiedName;
        }
        public override int VERSION
        {
            get
            {
                return 305322528;
            }
        }
        /// <summary>
        /// Read method for -EnemySkiff-
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            // A null obj becomes a new EnemySkiff returned through the ref parameter; otherwise
            // the existing object is filled.
            if (obj == null)
            {
                obj = new Paris.Game.Actor.EnemySkiff();
            }
            base.Read(reader, ref obj);
            var reading = (Paris.Game.Actor.EnemySkiff)obj;
            reading.AimAtPlayer = reader.ReadBoolean();
            // The attack ID comes from the content manager and must be a DerivedAttackID of
            // EnemyAttackStats, or the cast throws.
            reading.Attack = (DerivedAttackID<EnemyAttackStats>)BinaryContentManager.Singleton.Read(reader);
            reading.AttackOnceAndDisappear = reader.ReadBoolean();
            reading.AttackProximity = reader.ReadSingle();
            reading.AttackRepeatCount = reader.ReadInt32();
            reading.AttackSpeedMultiplier = reader.ReadSingle();
            {
                float min = reader.ReadSingle();
                float max = reader.ReadSingle();
                reading.AttackZone = new Range(min, max);
            }
            // DropActorId and DropSpawnAnchorName are two consecutive length-prefixed strings,
            // empty when the object held null at write time.
            reading.DropActorId = reader.ReadString();
            reading.DropSpawnAnchorName = reader.ReadString();
            {
                float x = reader.ReadSingle();
                float y = reader.ReadSingle();
                float z = reader.ReadSingle();
                reading.DropSpawnImpulse = new Vector3(x, y, z);
            }
            // The enum is stored as its Int32 value, and any integer casts back without error; an
            // int 7, for example, becomes (EDropType)7 whether or not such a member is defined.
            reading.DropType = (Paris.Game.Actor.EnemySkiff.EDropType)reader.ReadInt32();
            reading.LoopSound = (SoundID)BinaryContentManager.Singleton.Read(reader);
            reading.MaxDropCount = reader.ReadInt32();
            reading.PilotActorId = reader.ReadString();
            reading.PilotSpawnAnchorName = reader.ReadString();
            reading.UsePreemptiveWarning = reader.ReadBoolean();
        }
        /// <summary>
        /// Write method for -EnemySkiff-
        /// </summary>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            var writing = (Paris.Game.Actor.EnemySkiff)obj;
            writer.Write(writing.AimAtPlayer);
            BinaryContentManager.Singleton.Save(writer, writing.Attack, null);
            writer.Write(writing.AttackOnceAndDisappear);
            writer.Write(writing.AttackProximity);
            writer.Write(writing.AttackRepeatCount);
            writer.Write(writing.AttackSpeedMultiplier);
            writer.Write(writing.AttackZone.Min);
            writer.Write(writing.AttackZone.Max);
            writer.Write(((writing.DropActorId == null)? "" : writing.DropActorId));
            writer.Write(((writing.DropSpawnAnchorName == null)? "" : writing.DropSpawnAnchorName));
            writer.Write(writing.DropSpawnImpulse.X);
            writer.Write(writing.DropSpawnImpulse.Y);
            writer.Write(writing.DropSpawnImpulse.Z);
            // The cast to int makes the enum occupy 4 bytes, matching ReadInt32 in Read.
            writer.Write((int)writing.DropType);
            BinaryContentManager.Singleton.Save(writer, writing.LoopSound, null);
            writer.Write(writing.MaxDropCount);
            writer.Write(((writing.PilotActorId == null)? "" : writing.PilotActorId));
            writer.Write(((writing.PilotSpawnAnchorName == null)? "" : writing.PilotSpawnAnchorName));
            writer.Write(writing.UsePreemptiveWarning);
        }
        /// <summary>
        /// Adds both this read/writer and the EDropType enum type, whose values this class writes
        /// as integers.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            var castedObj = (Paris.Game.Actor.EnemySkiff)obj;
            var ret = base.GetDependencies(obj);
            ret.Add(typeof(EnemySkiffReadWriter).AssemblyQualifiedName);
            ret.Add(typeof(Paris.Game.Actor.EnemySkiff.EDropType).AssemblyQualifiedName);
            return ret;
        }
    }
}
