/*
 * Converts a CollectionIDStringIndexed to and from a binary stream by adding a string ID after the
 * CollectionIDStringReadWriter layout. That base writes nothing of its own beyond
 * BinaryReadWriter, so the record is the BinaryReadWriter data followed by one string.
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
    public class CollectionIDStringIndexedReadWriter : CollectionIDStringReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.CollectionIDStringIndexed).AssemblyQualifiedName;
        }
        public override int VERSION
        { get { return -1345427714; } }
        public override void Read(BinaryReader reader, ref object obj)
        {
            base.Read(reader, ref obj);
            Paris.Engine.CollectionIDStringIndexed CollectionIDStringIndexedCast = (Paris.Engine.CollectionIDStringIndexed)obj;
            // The ID is read as a length-prefixed string right after the base data, mirroring the
            // single write in Write.
            CollectionIDStringIndexedCast.ID = reader.ReadString();
        }

        public override void Write(BinaryWriter writer, object obj, Boolean writeType)
        {
            base.Write(writer, obj, writeType);
            Paris.Engine.CollectionIDStringIndexed CollectionIDStringIndexedCast = (Paris.Engine.CollectionIDStringIndexed)obj;
            // A null ID is written as "", so after a round trip it becomes an empty string.
            writer.Write((CollectionIDStringIndexedCast.ID == null) ? "" : CollectionIDStringIndexedCast.ID);
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Engine.CollectionIDStringIndexed CollectionIDStringIndexedCast = (Paris.Engine.CollectionIDStringIndexed)obj;
            List<string> dependencies = base.GetDependencies(obj);
            // GetDependencies adds this read-writer's name after everything the base chain
            // reports.
            dependencies.Add(typeof (CollectionIDStringIndexedReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
