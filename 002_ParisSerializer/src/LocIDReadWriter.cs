/*
 * Serializes a localisation ID on top of the string-indexed collection-ID writer it derives from.
 * After the base data, Write appends the ID string, taken through the object's
 * CollectionID<string> type, and Read consumes one string at the matching position.
 * GetDependencies adds this writer's name to the base list.
 */
using System;

namespace ParisSerializer
{
    public class LocIDReadWriter : ParisSerializer.CollectionIDStringIndexedReadWriter
    {
        public override string LinkedClass()
        {
            return (typeof(Paris.Engine.Localisation.LocID)).AssemblyQualifiedName;
        }

        public override System.Int32 VERSION { get { return -2111924903; } }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            if (obj == null)
            { obj = new Paris.Engine.Localisation.LocID(); }
            base.Read(reader, ref obj);
            Paris.Engine.Localisation.LocID elem = (Paris.Engine.Localisation.LocID)obj;
            // This consumes the one string Write appends after the base data, keeping the stream
            // position aligned for whatever is read next.
            elem = new Paris.Engine.Localisation.LocID(reader.ReadString());
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, System.Boolean writeType)
        {
            base.Write(writer, obj, writeType);
            Paris.Engine.Localisation.LocID elem = (Paris.Engine.Localisation.LocID)obj;
            // BinaryWriter writes the ID as a length-prefixed string, the form ReadString expects.
            // A null ID makes this call throw.
            writer.Write(((Paris.Engine.CollectionID<System.String>)elem).ID);
        }

        public override System.Collections.Generic.List<System.String> GetDependencies(System.Object obj)
        {
            Paris.Engine.Localisation.LocID elem = (Paris.Engine.Localisation.LocID)obj;
            System.Collections.Generic.List<System.String> deps = base.GetDependencies(obj);
            deps.Add(typeof(ParisSerializer.LocIDReadWriter).AssemblyQualifiedName);
            return deps;
        }
    }
}
