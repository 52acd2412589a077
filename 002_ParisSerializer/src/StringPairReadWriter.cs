/*
 * Stores a StringPair as its two strings, StringA then StringB, each as a BinaryWriter
 * length-prefixed string following the BinaryReadWriter base part. Read fills a new StringPair
 * when obj is null and consumes the strings in the same order.
 */
using System.Collections.Generic;
using System.IO;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
    public class StringPairReadWriter : BinaryReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.Data.StringPair).AssemblyQualifiedName;
        }
        public override int VERSION
        {
            get
            {
                return -1865584954;
            }
        }
        public override void Read(BinaryReader reader, ref object obj)
        {
            if(obj == null)
            {
                obj = new Paris.Engine.Data.StringPair();
            }
            base.Read(reader, ref obj);
            Paris.Engine.Data.StringPair realObj = (Paris.Engine.Data.StringPair)obj;
                realObj.StringA = reader.ReadString();
                realObj.StringB = reader.ReadString();
        }
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            Paris.Engine.Data.StringPair realObj = (Paris.Engine.Data.StringPair)obj;
            // Null strings are saved as empty strings because BinaryWriter.Write(string) throws on
            // null. A pair written with a null member therefore reads back with an empty one,
            // never a null.
            writer.Write(realObj.StringA == null ? "" : realObj.StringA);
            writer.Write(realObj.StringB == null ? "" : realObj.StringB);
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Engine.Data.StringPair realObj = (Paris.Engine.Data.StringPair)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(StringPairReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
