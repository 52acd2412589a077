/*
 * Converts an EnergyPickup between object and binary form on top of the pickup reader-writer.
 * After the base pickup fields, the stream holds a 32-bit integer amount and then a 32-bit float
 * duration, eight bytes in all, and Write emits them in that same order. GetDependencies adds this
 * class's assembly-qualified name to the base list.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Paris.Game.Actor;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
    public class EnergyPickupReadWriter : PickupReadWriter
    {
        public override String LinkedClass()
        {
            return typeof(EnergyPickup).AssemblyQualifiedName;
        }
        public override int VERSION
        {
            get
            {
                return 928693119;
            }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
                obj = new EnergyPickup();
            
            base.Read(reader,ref obj);
            EnergyPickup lobj = (EnergyPickup)obj;
            // Order matters: swapping these two reads would reinterpret the integer's four bytes
            // as the float and the float's as the integer.
            lobj.EnergyAmount = reader.ReadInt32();
            lobj.InfiniteEnergyDuration = reader.ReadSingle();
        }

        public override void Write(BinaryWriter writer, Object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            EnergyPickup lobj = (EnergyPickup)obj;

            writer.Write(lobj.EnergyAmount);
            writer.Write(lobj.InfiniteEnergyDuration);
        }

        public override List<string> GetDependencies(Object obj)
        {
            EnergyPickup lobj = (EnergyPickup)obj;
            List<String> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(EnergyPickupReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
