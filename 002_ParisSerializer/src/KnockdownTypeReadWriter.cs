/*
 * Reads and writes a KnockdownType after whatever BinaryReadWriter handles. Its section is a bool
 * flag, a float bounce factor, four Impulse values each split into speed then deceleration floats,
 * a float reposition height and a name string. Read rebuilds each Impulse from the two floats it
 * reads, so Write's per-Impulse field order must match the constructor's argument order.
 */
using Paris.Game.Attacks;
using Paris.Game.System.Attacks;
using Paris.Engine.BinaryContent;
using System.IO;
using System;
using Paris.Engine.Data;
using Paris.Engine.Localisation;
using System.Collections.Generic;
using Paris.Game.Data;
using Paris.Game.System.Challenges;
namespace ParisSerializer
{
    public class KnockdownTypeReadWriter : BinaryReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.System.Attacks.KnockdownType).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return -52608806; }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if(obj == null)
            {
                // A new object is allocated only when none is given; otherwise the existing
                // KnockdownType is overwritten.
                obj = new Paris.Game.System.Attacks.KnockdownType();
            }
            
            base.Read(reader, ref obj);


            var casted = (Paris.Game.System.Attacks.KnockdownType)obj;
            casted.IsKnockdownThrown = reader.ReadBoolean();
            casted.KnockdownGroundBounceFactor = reader.ReadSingle();
            // Each Impulse is read as two floats and passed to the Impulse constructor as (speed,
            // deceleration), mirroring Write, which stores Speed then Deceleration. Swapping
            // either side would silently exchange the two values.
            Single KnockdownGroundHorizontalBounceOverrideSpeed = reader.ReadSingle();
Single KnockdownGroundHorizontalBounceOverrideDeceleration = reader.ReadSingle();
           casted.KnockdownGroundHorizontalBounceOverride = new Paris.Engine.Data.Impulse(KnockdownGroundHorizontalBounceOverrideSpeed, KnockdownGroundHorizontalBounceOverrideDeceleration);
Single KnockdownGroundVerticalBounceOverrideSpeed = reader.ReadSingle();
Single KnockdownGroundVerticalBounceOverrideDeceleration = reader.ReadSingle();
           casted.KnockdownGroundVerticalBounceOverride = new Paris.Engine.Data.Impulse(KnockdownGroundVerticalBounceOverrideSpeed, KnockdownGroundVerticalBounceOverrideDeceleration);
Single KnockdownHorizontalImpulseSpeed = reader.ReadSingle();
Single KnockdownHorizontalImpulseDeceleration = reader.ReadSingle();
           casted.KnockdownHorizontalImpulse = new Paris.Engine.Data.Impulse(KnockdownHorizontalImpulseSpeed, KnockdownHorizontalImpulseDeceleration);
Single KnockdownVerticalImpulseSpeed = reader.ReadSingle();
Single KnockdownVerticalImpulseDeceleration = reader.ReadSingle();
           casted.KnockdownVerticalImpulse = new Paris.Engine.Data.Impulse(KnockdownVerticalImpulseSpeed, KnockdownVerticalImpulseDeceleration);
// After the bool (1 byte) and the bounce factor (4 bytes), the four Impulses take 8 floats or 32
// bytes, and this height 4 more, so 41 bytes precede the name string.
casted.KnockdownVerticalRepositionHeight = reader.ReadSingle();
            casted.Name = reader.ReadString();
        }

        public override void Write (BinaryWriter writer, object obj,bool writeType)
        {
            base.Write(writer, obj, writeType);

            var casted = (Paris.Game.System.Attacks.KnockdownType)obj;
            // BinaryWriter writes a bool as one byte and a float as four, which is what
            // ReadBoolean and ReadSingle consume in the same order.
            writer.Write(casted.IsKnockdownThrown);
            writer.Write(casted.KnockdownGroundBounceFactor);
            writer.Write(casted.KnockdownGroundHorizontalBounceOverride.Speed);
writer.Write(casted.KnockdownGroundHorizontalBounceOverride.Deceleration);
            writer.Write(casted.KnockdownGroundVerticalBounceOverride.Speed);
writer.Write(casted.KnockdownGroundVerticalBounceOverride.Deceleration);
            writer.Write(casted.KnockdownHorizontalImpulse.Speed);
writer.Write(casted.KnockdownHorizontalImpulse.Deceleration);
            writer.Write(casted.KnockdownVerticalImpulse.Speed);
writer.Write(casted.KnockdownVerticalImpulse.Deceleration);
            writer.Write(casted.KnockdownVerticalRepositionHeight);
            // A null name is stored as an empty string, since BinaryWriter.Write(string) throws on
            // null, so it reads back as "".
            writer.Write(casted.Name == null ? "" : casted.Name);
        }

        public override List<string> GetDependencies(object obj)
        {
            var casted = (Paris.Game.System.Attacks.KnockdownType)obj;
            List<string> temp = base.GetDependencies(obj);
            temp.Add(typeof(KnockdownTypeReadWriter).AssemblyQualifiedName);
            return temp;
        }
    }
}
