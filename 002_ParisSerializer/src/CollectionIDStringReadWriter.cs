/*
 * Links CollectionIDString to the BinaryReadWriter base layout without adding any fields of its
 * own. The Read and Write steps contribute no bytes beyond the base. In this document, the
 * GroupID, LanguageID and CollectionIDStringIndexed read-writers derive from it and each append a
 * string ID.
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
    public class CollectionIDStringReadWriter : Paris.Engine.BinaryContent.BinaryReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.CollectionIDString).AssemblyQualifiedName;
        }
        public override int VERSION
        { get { return -2012607462; } }
        public override void Read(BinaryReader reader, ref object obj)
        {
            base.Read(reader, ref obj);
            // The cast reads nothing; it only throws an InvalidCastException when obj is some
            // other type.
            Paris.Engine.CollectionIDString CollectionIDStringCast = (Paris.Engine.CollectionIDString)obj;
        }

        public override void Write(BinaryWriter writer, object obj, Boolean writeType)
        {
            base.Write(writer, obj, writeType);
            // Nothing is written after the base data, so derived read-writers begin their fields
            // directly after it.
            Paris.Engine.CollectionIDString CollectionIDStringCast = (Paris.Engine.CollectionIDString)obj;
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Engine.CollectionIDString CollectionIDStringCast = (Paris.Engine.CollectionIDString)obj;
            List<string> dependencies = base.GetDependencies(obj);
            // This name is added so the dependency list includes the read-writer for this layer.
            dependencies.Add(typeof (CollectionIDStringReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
