/*
 * Reads and writes a DamageTypeID by letting CollectionIDStringIndexedReadWriter handle its part
 * first and then storing the ID as one length-prefixed string.
 */
using Paris.Game.Attacks;
using Paris.Engine.BinaryContent;
using System.IO;
using Paris.Game.System.Attacks;
using Paris.Engine.Data;
using Paris.Engine.Localisation;
using System.Collections.Generic;
using Paris.Game.Data;
using Paris.Game.System.Challenges;
namespace ParisSerializer
{
    public class DamageTypeIDReadWriter : CollectionIDStringIndexedReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.Attacks.DamageTypeID).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return -1345427714; }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if(obj == null)
            {
                // A new instance is created only when the caller passes none; otherwise the given
                // object is filled in place.
                obj = new Paris.Game.Attacks.DamageTypeID();
            }
            
            base.Read(reader, ref obj);


            var casted = (Paris.Game.Attacks.DamageTypeID)obj;
            casted.ID = reader.ReadString();
        }

        public override void Write (BinaryWriter writer, object obj,bool writeType)
        {
            base.Write(writer, obj, writeType);

            var casted = (Paris.Game.Attacks.DamageTypeID)obj;
            // Null is written as an empty string because BinaryWriter.Write(string) throws on
            // null, so a null ID reads back as "".
            writer.Write(casted.ID == null ? "" : casted.ID);
        }

        public override List<string> GetDependencies(object obj)
        {
            var casted = (Paris.Game.Attacks.DamageTypeID)obj;
            List<string> temp = base.GetDependencies(obj);
            // Adds this read-writer's name after whatever the base returned.
            temp.Add(typeof(DamageTypeIDReadWriter).AssemblyQualifiedName);
            return temp;
        }
    }
}
