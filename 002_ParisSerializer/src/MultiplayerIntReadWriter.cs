/*
 * Stores a MultiplayerInt, whose data is an int array, as a four-byte Int32 count followed by each
 * element as a four-byte Int32. Read mirrors Write: after the BinaryReadWriter base step, it reads
 * the count, allocates a new array and fills it in stream order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
    public class MultiplayerIntReadWriter : BinaryReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.Data.MultiplayerInt).AssemblyQualifiedName;
        }
        public override int VERSION
        {
            get
            {
                return -552465227;
            }
        }
        public override void Read(BinaryReader reader, ref object obj)
        {
            if(obj == null)
            {
                obj = new Paris.Engine.Data.MultiplayerInt();
            }
            base.Read(reader, ref obj);
            Paris.Engine.Data.MultiplayerInt realObj = (Paris.Engine.Data.MultiplayerInt)obj;
                int count_level_Values;
                // Example: Values {5, -1, 7} takes 16 bytes after the base part: count 3, then
                // three four-byte ints. A count of 0 gives an empty array, and a negative count
                // makes the allocation throw OverflowException.
                count_level_Values = reader.ReadInt32();
                // Any array already on obj is discarded and replaced by a fresh one sized from the
                // stream.
                realObj.Values = new System.Int32 [count_level_Values];
                for(int i_Values = 0; i_Values < count_level_Values; i_Values++)
                {
                    System.Int32 _Values_i = new System.Int32();
                    _Values_i = reader.ReadInt32();
                    realObj.Values[i_Values] = _Values_i;
                }
        }
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            Paris.Engine.Data.MultiplayerInt realObj = (Paris.Engine.Data.MultiplayerInt)obj;
            writer.Write(realObj.Values.Length);
            for(int i_Values = 0; i_Values < realObj.Values.Length; i_Values++)
            {
                writer.Write(realObj.Values[i_Values]);
            }
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Engine.Data.MultiplayerInt realObj = (Paris.Engine.Data.MultiplayerInt)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(MultiplayerIntReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
