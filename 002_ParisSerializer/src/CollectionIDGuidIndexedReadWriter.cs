/*
 * Converts a CollectionIDGuidIndexed to and from a binary stream by adding a Guid ID after the
 * CollectionIDGuidReadWriter layout. Read and Write each call the base first, then read or write
 * the ID as text.
 */
using System;
using System.Dynamic;
using System.CodeDom;
using System.IO;
using Microsoft.Xna;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

using Paris;

namespace ParisSerializer
{
    public class CollectionIDGuidIndexedReadWriter : CollectionIDGuidReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.CollectionIDGuidIndexed).AssemblyQualifiedName;
        }
        public override int VERSION
        { get { return 1369571371; } }
        public override void Read(BinaryReader reader, ref object obj)
        {
            base.Read(reader, ref obj);
            Paris.Engine.CollectionIDGuidIndexed CollectionIDGuidIndexedCast = (Paris.Engine.CollectionIDGuidIndexed)obj;
            // The Guid is written with ToString and parsed back with the Guid string constructor,
            // so it is stored as a 36-character hyphenated string. A malformed or empty string
            // here makes the constructor throw a FormatException.
            CollectionIDGuidIndexedCast.ID = new System.Guid(reader.ReadString());
        }

        public override void Write(BinaryWriter writer, object obj, Boolean writeType)
        {
            base.Write(writer, obj, writeType);
            Paris.Engine.CollectionIDGuidIndexed CollectionIDGuidIndexedCast = (Paris.Engine.CollectionIDGuidIndexed)obj;
            // There is no null check here, because Guid is a value type and ToString always yields
            // a parseable string.
            writer.Write(CollectionIDGuidIndexedCast.ID.ToString());
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Engine.CollectionIDGuidIndexed CollectionIDGuidIndexedCast = (Paris.Engine.CollectionIDGuidIndexed)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof (CollectionIDGuidIndexedReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
