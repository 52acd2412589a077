/*
 * Converts a CosmicCubePickup between object and binary form on top of the pickup reader-writer.
 * Both directions handle the base pickup fields first and then the cube ID. The cube ID goes
 * through the shared BinaryContentManager instead of a raw BinaryWriter call. GetDependencies adds
 * this class's assembly-qualified name to the base list.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Paris.Game.Actor;
using Paris.Game.Data;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
    public class CosmicCubePickupReadWriter : PickupReadWriter
    {
        public override String LinkedClass()
        {
            return typeof(CosmicCubePickup).AssemblyQualifiedName;
        }
        public override int VERSION
        {
            get
            {
                return -1121785994;
            }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
                obj = new CosmicCubePickup();
            
            base.Read(reader,ref obj);
            CosmicCubePickup lobj = (CosmicCubePickup)obj;
            // The cast throws if the manager returns something other than a CosmicCubeID, so the
            // Save call in Write must stay the matching one.
            lobj.CubeID = (CosmicCubeID)BinaryContentManager.Singleton.Read(reader);
        }

        public override void Write(BinaryWriter writer, Object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            CosmicCubePickup lobj = (CosmicCubePickup)obj;

            BinaryContentManager.Singleton.Save(writer, lobj.CubeID);
        }

        public override List<string> GetDependencies(Object obj)
        {
            CosmicCubePickup lobj = (CosmicCubePickup)obj;
            List<String> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(CosmicCubePickupReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
