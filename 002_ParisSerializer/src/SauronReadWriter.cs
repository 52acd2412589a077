/*
 * Serializes a Sauron boss to and from a binary stream on top of BossReadWriter. Read and Write
 * both let the base class handle the inherited fields first, then process Sauron's own fields in
 * one fixed sequence. Plain numbers and strings go straight through BinaryReader/BinaryWriter.
 * Animation, attack and sound IDs go through the shared BinaryContentManager.Singleton.
 * GetDependencies extends the base list with this serializer's own type name.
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
using Paris.Game.System.Attacks;

namespace ParisSerializer
{
    /// <summary>
    /// Class responsible for reading and writing a Sauron class data to/from a Binary data.
    /// </summary>
    public class SauronReadWriter : BossReadWriter
    {
        /// <inheritdoc />
        public override string LinkedClass()
        {
            // Returns the assembly-qualified name of Sauron, the type whose instances this
            // serializer reads and writes.
            return typeof(Sauron).AssemblyQualifiedName;
        }

        /// <inheritdoc />
        public override int VERSION
        {
            get { return 906167879; }
        }

        /// <inheritdoc />
        public override void Read(BinaryReader reader, ref object obj)
        {
            // A null target means a fresh Sauron is created. An existing instance is filled in
            // place, and the ref parameter hands either one back to the caller.
            if (obj == null)
            {
                obj = new Sauron();
            }
        
            // Inherited fields come first in the stream, so the base class must consume them
            // before any Sauron field is read.
            base.Read(reader, ref obj);
        
            // Throws InvalidCastException if the object is not a Sauron.
            var actualObj = (Sauron)obj;
        
            // Every read below must follow Write's order exactly. Each ReadInt32 or ReadSingle
            // consumes 4 bytes, so one step out of place shifts every later field onto the wrong
            // bytes.
            actualObj.EnrageFocusLeechAmount = reader.ReadInt32();
            actualObj.FlyCooldown = reader.ReadSingle();
            // IDs are restored through the content manager and cast, so the stored entry must
            // match the ID type in the cast or the cast throws.
            actualObj.FlyDownAnim = (AnimationID) BinaryContentManager.Singleton.Read(reader);
            actualObj.FlyEndWait = reader.ReadSingle();
            actualObj.FlyOutOfScreenDelay = reader.ReadSingle();
            // A null FlyTargetFX was written as an empty string, so it comes back as "" rather
            // than null.
            actualObj.FlyTargetFX = reader.ReadString();
            actualObj.FlyToPositionAirImpact = (DerivedAttackID<ProjectileAttackStats>) BinaryContentManager.Singleton.Read(reader);
            actualObj.FlyToPositionAttack = (AttackID) BinaryContentManager.Singleton.Read(reader);
            actualObj.FlyUpAnim = (AnimationID) BinaryContentManager.Singleton.Read(reader);
            actualObj.FlyUpStartAnim = (AnimationID) BinaryContentManager.Singleton.Read(reader);
            actualObj.FlyUpStartFlyingAnim = (AnimationID) BinaryContentManager.Singleton.Read(reader);
            actualObj.FlyVerticalSpeed = reader.ReadSingle();
            actualObj.GrabAttack = (AttackID) BinaryContentManager.Singleton.Read(reader);
            actualObj.GrabDuration = reader.ReadSingle();
            actualObj.GrabFocusAbsorptionAmount = reader.ReadInt32();
            actualObj.GrabFocusAbsorptionAnim = (AnimationID) BinaryContentManager.Singleton.Read(reader);
            actualObj.GrabFocusAbsorptionCooldown = reader.ReadSingle();
            actualObj.HitstunFlyAnim = (AnimationID) BinaryContentManager.Singleton.Read(reader);
            actualObj.LifeAbsorptionAttack = (AttackID) BinaryContentManager.Singleton.Read(reader);
            actualObj.LifeAbsorptionStartOffsetX = reader.ReadInt32();
            actualObj.SavageLandsOffscreenTime = reader.ReadSingle();
            actualObj.SavageLandsSound = (SoundID) BinaryContentManager.Singleton.Read(reader);
            actualObj.TalonTrailAscendAnim = (AnimationID) BinaryContentManager.Singleton.Read(reader);
            actualObj.TalonTrailAttack = (AttackID) BinaryContentManager.Singleton.Read(reader);
            actualObj.TalonTrailDescendAnim = (AnimationID) BinaryContentManager.Singleton.Read(reader);
            actualObj.TalonTrailScreenDetectionOffsetX = reader.ReadInt32();
        
        }

        /// <inheritdoc />
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            // Mirrors Read: the base class writes the inherited fields first, then the Sauron
            // fields follow in the order Read expects.
            base.Write(writer, obj, writeType);
        
            var actualObj = (Sauron)obj;
        
            writer.Write(actualObj.EnrageFocusLeechAmount);
            writer.Write(actualObj.FlyCooldown);
            BinaryContentManager.Singleton.Save(writer, actualObj.FlyDownAnim);
            writer.Write(actualObj.FlyEndWait);
            writer.Write(actualObj.FlyOutOfScreenDelay);
            // BinaryWriter.Write(string) rejects null, so a missing value is stored as an empty
            // string instead.
            writer.Write(actualObj.FlyTargetFX == null ? "" : actualObj.FlyTargetFX);
            // IDs are stored with the content manager's Save, the counterpart of the Read calls
            // that restore them.
            BinaryContentManager.Singleton.Save(writer, actualObj.FlyToPositionAirImpact);
            BinaryContentManager.Singleton.Save(writer, actualObj.FlyToPositionAttack);
            BinaryContentManager.Singleton.Save(writer, actualObj.FlyUpAnim);
            BinaryContentManager.Singleton.Save(writer, actualObj.FlyUpStartAnim);
            BinaryContentManager.Singleton.Save(writer, actualObj.FlyUpStartFlyingAnim);
            writer.Write(actualObj.FlyVerticalSpeed);
            BinaryContentManager.Singleton.Save(writer, actualObj.GrabAttack);
            writer.Write(actualObj.GrabDuration);
            writer.Write(actualObj.GrabFocusAbsorptionAmount);
            BinaryContentManager.Singleton.Save(writer, actualObj.GrabFocusAbsorptionAnim);
            writer.Write(actualObj.GrabFocusAbsorptionCooldown);
            BinaryContentManager.Singleton.Save(writer, actualObj.HitstunFlyAnim);
            BinaryContentManager.Singleton.Save(writer, actualObj.LifeAbsorptionAttack);
            writer.Write(actualObj.LifeAbsorptionStartOffsetX);
            writer.Write(actualObj.SavageLandsOffscreenTime);
            BinaryContentManager.Singleton.Save(writer, actualObj.SavageLandsSound);
            BinaryContentManager.Singleton.Save(writer, actualObj.TalonTrailAscendAnim);
            BinaryContentManager.Singleton.Save(writer, actualObj.TalonTrailAttack);
            BinaryContentManager.Singleton.Save(writer, actualObj.TalonTrailDescendAnim);
            writer.Write(actualObj.TalonTrailScreenDetectionOffsetX);
        
        }

        /// <inheritdoc />
        /// <remarks> Find all the objects that are needed to serialize this object, e.g. Sprites, Textures, Animations... </remarks>
        public override List<String> GetDependencies(object obj)
        {
            var actualObj = (Sauron)obj;
        
        
            var list = base.GetDependencies(obj);
        
            // Appends this serializer's own assembly-qualified name to the list built by the base
            // class. No Sauron field contributes an entry.
            list.Add(typeof(SauronReadWriter).AssemblyQualifiedName);  // Serializer itself
        
        
            return list;
        }
    }
}
