/*
 * Serializes RenderPriorityInfo as three values after the base data: the Description string,
 * IsBackground as one byte, and the Name string. Read takes them in exactly this order; swapping
 * any two in only one method would shift every later byte.
 */
using System.Collections.Generic;
using System.IO;
using Paris.Engine.BinaryContent;
using Paris.Engine.Data;

namespace ParisSerializer
{
    public class RenderPriorityInfoReadWriter : BinaryReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(RenderPriorityInfo).AssemblyQualifiedName;
        }
        public override int VERSION { get { return -652994925; } }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if(obj == null)
            {
                obj = new RenderPriorityInfo();
            }
            base.Read(reader, ref obj);

            RenderPriorityInfo target = (RenderPriorityInfo)obj;
            target.Description = reader.ReadString();
            // ReadBoolean consumes the single byte Write emits for IsBackground.
            target.IsBackground = reader.ReadBoolean();
            target.Name = reader.ReadString();

        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            RenderPriorityInfo source = (RenderPriorityInfo)obj;
            // A null Description or Name is written as "", since BinaryWriter rejects null
            // strings; both therefore read back non-null.
            writer.Write(source.Description == null ? "" : source.Description);
            writer.Write(source.IsBackground);
            writer.Write(source.Name == null ? "" : source.Name);

        }

        public override List<string> GetDependencies(object obj)
        {
            RenderPriorityInfo source = (RenderPriorityInfo)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(RenderPriorityInfoReadWriter).AssemblyQualifiedName);
            return dependencies;
        }


    }
}
