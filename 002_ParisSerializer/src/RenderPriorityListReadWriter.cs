/*
 * Serializes RenderPriorityList as an Int32 item count followed by each RenderPriorityInfo through
 * BinaryContentManager. Read appends every item it restores to Items in stream order, which is the
 * list order at write time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Paris.Engine.BinaryContent;
using Paris.Engine.Data;

namespace ParisSerializer
{
    public class RenderPriorityListReadWriter : BinaryReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(RenderPriorityList).AssemblyQualifiedName;
        }
        public override int VERSION { get { return -812735892; } }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if(obj == null)
            {
                obj = new RenderPriorityList();
            }
            base.Read(reader, ref obj);

            RenderPriorityList target = (RenderPriorityList)obj;
            // With a count of 2, two manager reads follow, each cast to RenderPriorityInfo; a
            // count of 0 or less reads nothing and leaves Items unchanged.
            Int32 Count = reader.ReadInt32();
            for(int i=0; i < Count; ++i)
            {
                var object0 = (Paris.Engine.Data.RenderPriorityInfo)BinaryContentManager.Singleton.Read(reader);
                target.Items.Add(object0);
            }

        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            RenderPriorityList source = (RenderPriorityList)obj;
            writer.Write(source.Items.Count);
            for (int i = 0; i < source.Items.Count; ++i)
            {
                // Items go through the manager rather than inline, so each one carries whatever
                // that call writes, and Read must use the matching manager Read.
                BinaryContentManager.Singleton.Save(writer, source.Items[i]);
            }

        }

        public override List<string> GetDependencies(object obj)
        {
            RenderPriorityList source = (RenderPriorityList)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(RenderPriorityListReadWriter).AssemblyQualifiedName);
            return dependencies;
        }


    }
}
