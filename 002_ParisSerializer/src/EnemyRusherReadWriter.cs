/*
 * Converts an EnemyRusher to and from a binary stream, extending the enemy layout that
 * EnemyReadWriter handles. Read and Write each let the base class handle its part of the stream
 * first, then walk the rusher's own fields in the same fixed order. The two methods must be
 * changed together: a field added, removed or reordered in one but not the other shifts every
 * later value. Plain values go straight through BinaryReader and BinaryWriter, while attack IDs
 * and sounds are handed to BinaryContentManager.Singleton. GetDependencies extends the base list
 * with this class's type name.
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
using Paris.Engine.Audio;
using Paris.Game.System.Attacks;
using Paris.Game.Attacks;

namespace ParisSerializer
{
    /// <summary>
    /// Serializer/Read Writer for EnemyRusherReadWriter
    /// </summary>
    public class EnemyRusherReadWriter : EnemyReadWriter
    {
        /// <summary>
        /// Returns the assembly-qualified name of EnemyRusher, the type Read creates when no object
        /// is supplied and the type Write and GetDependencies cast to.
        /// </summary>
        public override string LinkedClass()
        {
            return typeof(Paris.Game.Actor.EnemyRusher).AssemblyQualifiedName;
        }
        /// <summary>
        /// Constant value returned on every call; nothing in this class reads it.
        /// </summary>
        public override int VERSION
        {
            get
            {
                return -2114912848;
            }
        }
        /// <summary>
        /// Read method for -EnemyRusher-
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            // When obj is null a new EnemyRusher is created and returned through the ref
            // parameter; otherwise the given object is filled in place, so any member not stored
            // in the stream keeps the value it already had.
            if (obj == null)
            {
                obj = new Paris.Game.Actor.EnemyRusher();
            }
            // Base fields come first in the stream, so they must be consumed before any rusher
            // field; Write calls base.Write at the same point.
            base.Read(reader, ref obj);
            // If a non-null obj of another type was passed in, this cast throws
            // InvalidCastException after the base fields have already been read.
            var reading = (Paris.Game.Actor.EnemyRusher)obj;
            reading.AllowKnockdownHitReaction = reader.ReadBoolean();
            reading.AttackDelay = reader.ReadSingle();
            reading.AttackOnceAndDisappear = reader.ReadBoolean();
            reading.AttackStartOffset = reader.ReadSingle();
            reading.AttackWhileMoving = reader.ReadBoolean();
            {
                // A Range is stored as two 4-byte floats, Min then Max, 8 bytes in all, matching
                // the order Write uses.
                float min = reader.ReadSingle();
                float max = reader.ReadSingle();
                reading.BoundsY = new Range(min, max);
            }
            reading.CanGetUp = reader.ReadBoolean();
            reading.CanRusherAttack = reader.ReadBoolean();
            // Attack IDs are read through the content manager rather than as raw values; the
            // returned object is cast to the expected DerivedAttackID type, and an object of any
            // other type throws InvalidCastException.
            reading.CloseRangeAttack = (DerivedAttackID<EnemyAttackStats>)BinaryContentManager.Singleton.Read(reader);
            {
                // DifficultyFloat is three floats in Easy, Normal, Hard order, 12 bytes in all.
                float easy = reader.ReadSingle();
                float normal = reader.ReadSingle();
                float hard = reader.ReadSingle();
                reading.CloseRangeAttackCooldown = new DifficultyFloat(easy, normal, hard);
            }
            {
                float min = reader.ReadSingle();
                float max = reader.ReadSingle();
                reading.CloseRangeAttackDetectionDepth = new Range(min, max);
            }
            reading.CloseRangeAttackDetectionWidth = reader.ReadSingle();
            reading.CooldownSpeedFactorIncrease = reader.ReadSingle();
            {
                float min = reader.ReadSingle();
                float max = reader.ReadSingle();
                reading.CooldownSpeedFactorRange = new Range(min, max);
            }
            reading.CounterAttack = (DerivedAttackID<EnemyAttackStats>)BinaryContentManager.Singleton.Read(reader);
            {
                float easy = reader.ReadSingle();
                float normal = reader.ReadSingle();
                float hard = reader.ReadSingle();
                reading.CounterAttackCooldown = new DifficultyFloat(easy, normal, hard);
            }
            reading.CreatorDamageAttack = (DerivedAttackID<MeleeAttackStats>)BinaryContentManager.Singleton.Read(reader);
            reading.DamageCreatorOnKO = reader.ReadBoolean();
            {
                // Vector3 is stored as X, Y, Z floats, 12 bytes.
                float x = reader.ReadSingle();
                float y = reader.ReadSingle();
                float z = reader.ReadSingle();
                reading.DustFXOffset = new Vector3(x, y, z);
            }
            reading.ExplodeAttack = (DerivedAttackID<MeleeAttackStats>)BinaryContentManager.Singleton.Read(reader);
            reading.ExplodeSound = (SoundID)BinaryContentManager.Singleton.Read(reader);
            reading.ExtraAttackSpeedIncrease = reader.ReadSingle();
            reading.ExtraAttackSpeedMax = reader.ReadSingle();
            reading.ExtraAttackSpeedStart = reader.ReadSingle();
            reading.HasSlidingKO = reader.ReadBoolean();
            reading.HiddenWarningDelay = reader.ReadSingle();
            reading.ImmuneToHitReaction = reader.ReadBoolean();
            reading.LoopSound = (SoundID)BinaryContentManager.Singleton.Read(reader);
            reading.RiderDropMaxCount = reader.ReadInt32();
            reading.RiderDropsWhileMoving = reader.ReadBoolean();
            // Strings are length-prefixed; because Write stores a null RiderPath as an empty
            // string, a value that was null comes back as "" rather than null.
            reading.RiderPath = reader.ReadString();
            reading.RiderSpawnHorizontalSpeed = reader.ReadSingle();
            {
                float x = reader.ReadSingle();
                float y = reader.ReadSingle();
                float z = reader.ReadSingle();
                reading.RiderSpawnOffset = new Vector3(x, y, z);
            }
            reading.RiderSpawnVerticalSpeed = reader.ReadSingle();
            reading.RushAimAtPlayer = reader.ReadBoolean();
            reading.RushAttack = (DerivedAttackID<EnemyAttackStats>)BinaryContentManager.Singleton.Read(reader);
            reading.RushIgnoreToken = reader.ReadBoolean();
            // The lane list is an Int32 count followed by that many floats; for example two lanes
            // at 10 and 20 take 4 + 4 + 4 = 12 bytes, and an empty list takes only the 4-byte
            // count 0.
            var c0 = reader.ReadInt32();
            for (int i0 = 0; i0 < c0 ; ++i0 )
            {
                float laneY = reader.ReadSingle();
                // Values are added to the list already on the object rather than to a new one, so
                // entries present before Read stay ahead of the loaded ones.
                reading.RushLanesY.Add(laneY);
            }
            reading.ShowWarningAnimation = reader.ReadBoolean();
            reading.SlidingDeceleration = reader.ReadSingle();
            reading.SlidingExplosionRadius = reader.ReadSingle();
        }
        /// <summary>
        /// Write method for -EnemyRusher-
        /// </summary>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            // Base fields are written first, mirroring Read; the cast on the next line comes
            // afterwards, so an object of the wrong type throws only after the base part is
            // already in the stream.
            base.Write(writer, obj, writeType);
            var writing = (Paris.Game.Actor.EnemyRusher)obj;
            writer.Write(writing.AllowKnockdownHitReaction);
            writer.Write(writing.AttackDelay);
            writer.Write(writing.AttackOnceAndDisappear);
            writer.Write(writing.AttackStartOffset);
            writer.Write(writing.AttackWhileMoving);
            // Min then Max, the order Read rebuilds the Range in.
            writer.Write(writing.BoundsY.Min);
            writer.Write(writing.BoundsY.Max);
            writer.Write(writing.CanGetUp);
            writer.Write(writing.CanRusherAttack);
            // Attack IDs go through the content manager so that Read can get them back from
            // BinaryContentManager.Singleton.Read; null is passed as the last argument for each
            // such field in this class.
            BinaryContentManager.Singleton.Save(writer, writing.CloseRangeAttack, null);
            writer.Write(writing.CloseRangeAttackCooldown.Easy);
            writer.Write(writing.CloseRangeAttackCooldown.Normal);
            writer.Write(writing.CloseRangeAttackCooldown.Hard);
            writer.Write(writing.CloseRangeAttackDetectionDepth.Min);
            writer.Write(writing.CloseRangeAttackDetectionDepth.Max);
            writer.Write(writing.CloseRangeAttackDetectionWidth);
            writer.Write(writing.CooldownSpeedFactorIncrease);
            writer.Write(writing.CooldownSpeedFactorRange.Min);
            writer.Write(writing.CooldownSpeedFactorRange.Max);
            BinaryContentManager.Singleton.Save(writer, writing.CounterAttack, null);
            writer.Write(writing.CounterAttackCooldown.Easy);
            writer.Write(writing.CounterAttackCooldown.Normal);
            writer.Write(writing.CounterAttackCooldown.Hard);
            BinaryContentManager.Singleton.Save(writer, writing.CreatorDamageAttack, null);
            writer.Write(writing.DamageCreatorOnKO);
            writer.Write(writing.DustFXOffset.X);
            writer.Write(writing.DustFXOffset.Y);
            writer.Write(writing.DustFXOffset.Z);
            BinaryContentManager.Singleton.Save(writer, writing.ExplodeAttack, null);
            BinaryContentManager.Singleton.Save(writer, writing.ExplodeSound, null);
            writer.Write(writing.ExtraAttackSpeedIncrease);
            writer.Write(writing.ExtraAttackSpeedMax);
            writer.Write(writing.ExtraAttackSpeedStart);
            writer.Write(writing.HasSlidingKO);
            writer.Write(writing.HiddenWarningDelay);
            writer.Write(writing.ImmuneToHitReaction);
            BinaryContentManager.Singleton.Save(writer, writing.LoopSound, null);
            writer.Write(writing.RiderDropMaxCount);
            writer.Write(writing.RiderDropsWhileMoving);
            // A null RiderPath is written as an empty string, which BinaryWriter stores as a
            // single zero length byte, so Read cannot tell the two apart.
            writer.Write(((writing.RiderPath == null)? "" : writing.RiderPath));
            writer.Write(writing.RiderSpawnHorizontalSpeed);
            writer.Write(writing.RiderSpawnOffset.X);
            writer.Write(writing.RiderSpawnOffset.Y);
            writer.Write(writing.RiderSpawnOffset.Z);
            writer.Write(writing.RiderSpawnVerticalSpeed);
            writer.Write(writing.RushAimAtPlayer);
            BinaryContentManager.Singleton.Save(writer, writing.RushAttack, null);
            writer.Write(writing.RushIgnoreToken);
            // The count is written before the items so Read knows how many floats to consume.
            writer.Write(writing.RushLanesY.Count);
            foreach (float laneY in writing.RushLanesY)
            {
                writer.Write(laneY);
            }
            writer.Write(writing.ShowWarningAnimation);
            writer.Write(writing.SlidingDeceleration);
            writer.Write(writing.SlidingExplosionRadius);
        }
        /// <summary>
        /// Returns the same list instance the base class produced, with this read/writer's
        /// assembly-qualified name appended.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            var castedObj = (Paris.Game.Actor.EnemyRusher)obj;
            var ret = base.GetDependencies(obj);
            ret.Add(typeof(EnemyRusherReadWriter).AssemblyQualifiedName);
            return ret;
        }
    }
}
