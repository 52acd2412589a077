/*
 * Serializes an EnemyShieldCharger on top of the base enemy layout from EnemyReadWriter: one
 * float, two difficulty-scaled values, three sound IDs and another difficulty-scaled value. Read
 * and Write call the base class first and then handle these fields in the same order. Each value
 * has a fixed size except the sounds, which the content manager encodes.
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
using Paris.Engine.Audio;

namespace ParisSerializer
{
    /// <summary>
    /// Serializer/Read Writer for EnemyShieldChargerReadWriter
    /// </summary>
    public class EnemyShieldChargerReadWriter : EnemyReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.Actor.EnemyShieldCharger).AssemblyQualifiedName;
        }
        public override int VERSION
        {
            get
            {
                return 151945421;
            }
        }
        /// <summary>
        /// Read method for -EnemyShieldCharger-
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            // Creates an EnemyShieldCharger when none is given; otherwise the listed fields of the
            // object passed in are overwritten.
            if (obj == null)
            {
                obj = new Paris.Game.Actor.EnemyShieldCharger();
            }
            base.Read(reader, ref obj);
            var reading = (Paris.Game.Actor.EnemyShieldCharger)obj;
            reading.ChargeAnticOutscreenAdditionalTime = reader.ReadSingle();
            {
                // ChargeAnticTime is three floats, Easy, Normal, Hard.
                float easy = reader.ReadSingle();
                float normal = reader.ReadSingle();
                float hard = reader.ReadSingle();
                reading.ChargeAnticTime = new DifficultyFloat(easy, normal, hard);
            }
            {
                // ChargeAttackTime is a DifficultyInt, so its three values are Int32 rather than
                // floats; both kinds are 4 bytes each, so reading one as the other would not shift
                // the stream but would misread the bits.
                int easy = reader.ReadInt32();
                int normal = reader.ReadInt32();
                int hard = reader.ReadInt32();
                reading.ChargeAttackTime = new DifficultyInt(easy, normal, hard);
            }
            // The three sounds are read in the order HitTarget, HitWall, Spawn, matching the Save
            // calls in Write.
            reading.HitTargetSound = (SoundID)BinaryContentManager.Singleton.Read(reader);
            reading.HitWallSound = (SoundID)BinaryContentManager.Singleton.Read(reader);
            reading.SpawnSound = (SoundID)BinaryContentManager.Singleton.Read(reader);
            {
                float easy = reader.ReadSingle();
                float normal = reader.ReadSingle();
                float hard = reader.ReadSingle();
                reading.VulnerableTimeAfterWallHit = new DifficultyFloat(easy, normal, hard);
            }
        }
        /// <summary>
        /// Write method for -EnemyShieldCharger-
        /// </summary>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            var writing = (Paris.Game.Actor.EnemyShieldCharger)obj;
            writer.Write(writing.ChargeAnticOutscreenAdditionalTime);
            writer.Write(writing.ChargeAnticTime.Easy);
            writer.Write(writing.ChargeAnticTime.Normal);
            writer.Write(writing.ChargeAnticTime.Hard);
            // Written as ints to match the ReadInt32 calls in Read.
            writer.Write(writing.ChargeAttackTime.Easy);
            writer.Write(writing.ChargeAttackTime.Normal);
            writer.Write(writing.ChargeAttackTime.Hard);
            BinaryContentManager.Singleton.Save(writer, writing.HitTargetSound, null);
            BinaryContentManager.Singleton.Save(writer, writing.HitWallSound, null);
            BinaryContentManager.Singleton.Save(writer, writing.SpawnSound, null);
            writer.Write(writing.VulnerableTimeAfterWallHit.Easy);
            writer.Write(writing.VulnerableTimeAfterWallHit.Normal);
            writer.Write(writing.VulnerableTimeAfterWallHit.Hard);
        }
        /// <summary>
        /// Returns the base list with this read/writer's name added.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            var castedObj = (Paris.Game.Actor.EnemyShieldCharger)obj;
            var ret = base.GetDependencies(obj);
            ret.Add(typeof(EnemyShieldChargerReadWriter).AssemblyQualifiedName);
            return ret;
        }
    }
}
