/*
 * Converts a BetaRayBill between object and binary form on top of the player reader-writer. Read
 * and Write each run the base class first and then handle one 32-bit integer after it, so the
 * stream is the base layout followed by four bytes, and the two methods must stay in step.
 * GetDependencies extends the base list with this class's assembly-qualified name.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Paris.Game.Actor;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
    public class BetaRayBillReadWriter : PlayerReadWriter
    {
        public override String LinkedClass()
        {
            return typeof(BetaRayBill).AssemblyQualifiedName;
        }
        public override int VERSION
        {
            get
            {
                return 1472224523;
            }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            // Creates the instance only when the caller passes none, and does so before base.Read
            // fills the inherited fields on it.
            if (obj == null)
                obj = new BetaRayBill();
            
            base.Read(reader,ref obj);
            BetaRayBill lobj = (BetaRayBill)obj;
            lobj.HammerEnergyUsagePerSecond = reader.ReadInt32();
        }

        public override void Write(BinaryWriter writer, Object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            BetaRayBill lobj = (BetaRayBill)obj;

            writer.Write(lobj.HammerEnergyUsagePerSecond);
        }

        public override List<string> GetDependencies(Object obj)
        {
            BetaRayBill lobj = (BetaRayBill)obj;
            List<String> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(BetaRayBillReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
