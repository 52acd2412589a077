/*
 * Converts a ThrowerHazard between object and binary form on top of the static hazard
 * reader-writer. After all StaticHazard fields, the stream holds a boolean, the target selection
 * enum as a 32-bit integer, and the target zone rectangle as four 32-bit integers, 21 bytes in
 * all. GetDependencies adds this class's name and the nested TargetSelectionType enum type to the
 * base list.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Paris.Game.Actor;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
    public class ThrowerHazardReadWriter : StaticHazardReadWriter
    {
        public override String LinkedClass()
        {
            return typeof(ThrowerHazard).AssemblyQualifiedName;
        }
        public override int VERSION
        {
            get
            {
                return -1524171913;
            }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            // Created before base.Read so that StaticHazardReadWriter fills the inherited fields
            // on a ThrowerHazard instead of creating a StaticHazard.
            if (obj == null)
                obj = new ThrowerHazard();
            
            base.Read(reader,ref obj);
            ThrowerHazard lobj = (ThrowerHazard)obj;
            lobj.AdjustHorizontalSpeedToHitTarget = reader.ReadBoolean();
            lobj.TargetSelection = (ThrowerHazard.TargetSelectionType)reader.ReadInt32();
            // X, Y, Width and Height are read in the order Write emits them and passed to the
            // Rectangle constructor in that same order.
            int TargetZoneTempx = reader.ReadInt32();
            int TargetZoneTempy = reader.ReadInt32();
            int TargetZoneTempwidth = reader.ReadInt32();
            int TargetZoneTempheight = reader.ReadInt32();

            lobj.TargetZone = new Microsoft.Xna.Framework.Rectangle(TargetZoneTempx, TargetZoneTempy, TargetZoneTempwidth, TargetZoneTempheight);
        }

        public override void Write(BinaryWriter writer, Object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            ThrowerHazard lobj = (ThrowerHazard)obj;

            writer.Write(lobj.AdjustHorizontalSpeedToHitTarget);
            writer.Write((int)lobj.TargetSelection);
            writer.Write(lobj.TargetZone.X);
            writer.Write(lobj.TargetZone.Y);
            writer.Write(lobj.TargetZone.Width);
            writer.Write(lobj.TargetZone.Height);
        }

        public override List<string> GetDependencies(Object obj)
        {
            ThrowerHazard lobj = (ThrowerHazard)obj;
            List<String> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(ThrowerHazardReadWriter).AssemblyQualifiedName);
            dependencies.Add(typeof(ThrowerHazard.TargetSelectionType).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
