/*
 * Reads and writes a KnockdownTypeID: the part handled by CollectionIDStringIndexedReadWriter
 * comes first, then ID as a single length-prefixed string.
 */
using Paris.Game.Attacks;
using Paris.Game.System.Attacks;
using Paris.Engine.BinaryContent;
using System.IO;
using Paris.Engine.Data;
using Paris.Engine.Localisation;
using System.Collections.Generic;
using Paris.Game.Data;
using Paris.Game.System.Challenges;
namespace ParisSerializer
{
    public class KnockdownTypeIDReadWriter : CollectionIDStringIndexedReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.System.Attacks.KnockdownTypeID).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return -1345427714; }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if(obj == null)
            {
                // When the caller supplies no object a new one is made; a supplied one has its
                // fields overwritten in place.
                obj = new Paris.Game.System.Attacks.KnockdownTypeID();
            }
            
            base.Read(reader, ref obj);


            var casted = (Paris.Game.System.Attacks.KnockdownTypeID)obj;
            // This must stay after base.Read to match Write, which stores the base part before ID.
            casted.ID = reader.ReadString();
        }

        public override void Write (BinaryWriter writer, object obj,bool writeType)
        {
            base.Write(writer, obj, writeType);

            var casted = (Paris.Game.System.Attacks.KnockdownTypeID)obj;
            // Null is stored as "" because BinaryWriter.Write(string) rejects null, so a null ID
            // reads back empty.
            writer.Write(casted.ID == null ? "" : casted.ID);
        }

        public override List<string> GetDependencies(object obj)
        {
            var casted = (Paris.Game.System.Attacks.KnockdownTypeID)obj;
            List<string> temp = base.GetDependencies(obj);
            temp.Add(typeof(KnockdownTypeIDReadWriter).AssemblyQualifiedName);
            return temp;
        }
    }
}
