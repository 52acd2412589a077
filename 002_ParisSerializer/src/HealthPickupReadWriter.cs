/*
 * Converts a HealthPickup between object and binary form on top of the pickup reader-writer. After
 * the base pickup fields, the stream holds two 32-bit integers and one boolean byte, nine bytes in
 * all. Write emits them in the same order that Read consumes them. GetDependencies adds this
 * class's assembly-qualified name to the base list.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Paris.Game.Actor;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
    public class HealthPickupReadWriter : PickupReadWriter
    {
        public override String LinkedClass()
        {
            return typeof(HealthPickup).AssemblyQualifiedName;
        }
        public override int VERSION
        {
            get
            {
                return 1782624982;
            }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            // Creates the instance only when the caller passes none; a supplied HealthPickup is
            // filled in place.
            if (obj == null)
                obj = new HealthPickup();
            
            base.Read(reader,ref obj);
            HealthPickup lobj = (HealthPickup)obj;
            lobj.HealAmount = reader.ReadInt32();
            lobj.HealAmountIfDead = reader.ReadInt32();
            lobj.PlayHealVO = reader.ReadBoolean();
        }

        public override void Write(BinaryWriter writer, Object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            HealthPickup lobj = (HealthPickup)obj;

            writer.Write(lobj.HealAmount);
            writer.Write(lobj.HealAmountIfDead);
            writer.Write(lobj.PlayHealVO);
        }

        public override List<string> GetDependencies(Object obj)
        {
            HealthPickup lobj = (HealthPickup)obj;
            List<String> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(HealthPickupReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
