/*
 * Stores a MultiplayerFloat, whose data is a float array, as a length-prefixed list. Write emits
 * the array length as a four-byte Int32 and then each element as a four-byte float. Read consumes
 * the count, allocates an array of that size and fills it in order. Both methods run the
 * BinaryReadWriter base step first, so the base part precedes the array in the stream.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
    public class MultiplayerFloatReadWriter : BinaryReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.Data.MultiplayerFloat).AssemblyQualifiedName;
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
                obj = new Paris.Engine.Data.MultiplayerFloat();
            }
            base.Read(reader, ref obj);
            Paris.Engine.Data.MultiplayerFloat realObj = (Paris.Engine.Data.MultiplayerFloat)obj;
                int count_level_Values;
                // Example: Values {1.5f, 2f} takes 12 bytes after the base part: count 2 in four
                // bytes, then two four-byte floats. A count of 0 yields an empty array, and a
                // negative count makes the allocation throw OverflowException.
                count_level_Values = reader.ReadInt32();
                // A new array replaces any Values already on obj, so a reused instance keeps
                // nothing from earlier reads.
                realObj.Values = new System.Single [count_level_Values];
                for(int i_Values = 0; i_Values < count_level_Values; i_Values++)
                {
                    System.Single _Values_i = new System.Single();
                    _Values_i = reader.ReadSingle();
                    realObj.Values[i_Values] = _Values_i;
                }
        }
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            Paris.Engine.Data.MultiplayerFloat realObj = (Paris.Engine.Data.MultiplayerFloat)obj;
            // The count is written first so that Read knows how many floats to consume before the
            // next record begins.
            writer.Write(realObj.Values.Length);
            for(int i_Values = 0; i_Values < realObj.Values.Length; i_Values++)
            {
                writer.Write(realObj.Values[i_Values]);
            }
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Engine.Data.MultiplayerFloat realObj = (Paris.Engine.Data.MultiplayerFloat)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(MultiplayerFloatReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
