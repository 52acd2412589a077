/*
 * Serializes RenderPriorityID by writing the base string-collection-ID data and then the ID
 * property as one length-prefixed string; Read restores them in the same order.
 */
using System.Collections.Generic;
using System.IO;
using Paris.Engine.BinaryContent;
using Paris.Engine.Data;

namespace ParisSerializer
{
    public class RenderPriorityIDReadWriter : CollectionIDStringReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(RenderPriorityID).AssemblyQualifiedName;
        }
        public override int VERSION { get { return -1345427714; } }

        public override void Read(BinaryReader reader, ref object obj)
        {
            // Creating the instance when obj is null lets the base fill the same object the caller
            // receives through ref.
            if(obj == null)
            {
                obj = new RenderPriorityID();
            }
            base.Read(reader, ref obj);

            RenderPriorityID target = (RenderPriorityID)obj;
            // A null ID is written as "", so it reads back as an empty string rather than null.
            target.ID = reader.ReadString();

        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            RenderPriorityID source = (RenderPriorityID)obj;
            writer.Write(source.ID == null ? "" : source.ID);

        }

        public override List<string> GetDependencies(object obj)
        {
            RenderPriorityID source = (RenderPriorityID)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(RenderPriorityIDReadWriter).AssemblyQualifiedName);
            return dependencies;
        }


    }
}
