using Paris.Engine;
using Paris.Engine.BinaryContent;
using System;
using System.Collections.Generic;
using System.IO;

namespace ParisSerializer
{
    /// <summary>
    /// This is an Auto Generated Class for reading/writing files in binary format.
    /// </summary>
    public class ParisObjectReadWriter : BinaryReadWriter
    {
        /// <summary>
        /// Returns the Full Name of the class that this is meant to Serialize.
        /// </summary>
        public override string LinkedClass()
        {
            return typeof(ParisObject).AssemblyQualifiedName;
        }

        /// <summary>
        /// Version of the class that this serializes. This helps ensure that two classes that should be the same have the same version.
        /// </summary>
        public override int VERSION
        {
            // This number marks the layout written below; if fields are added, removed or
            // reordered, old files no longer match it.
            get { return -1889161051; }
        }

        /// <summary>
        /// Read the object in binary format.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            // Null means the caller wants a fresh ParisObject; a subclass converter passes in its
            // own instance instead.
            if (obj == null)
                obj = new ParisObject();
            base.Read(reader, ref obj);
            ParisObject item = (ParisObject)obj;
            // Must stay in step with Write: one length-prefixed string. A null value was saved as
            // an empty one, so it comes back as "" and not null.
            item.InstanceProperties = reader.ReadString();
        }

        /// <summary>
        /// Call this at the very beginning of the Write-operation on any child classes
        /// </summary>
        public override void BeginWrite(BinaryWriter writer, object obj)
        {
            base.BeginWrite(writer, obj);
            ParisObject item = (ParisObject)obj;
            // The object gets its own hook only after the base hook has run, so base set-up is
            // always in place first.
            item.BeginWrite(writer);
        }

        /// <summary>
        /// Call this at the very end of the Write-operation on any child classes
        /// </summary>		
        public override void EndWrite(BinaryWriter writer, object obj)
        {
            base.EndWrite(writer, obj);
            ParisObject item = (ParisObject)obj;
            // The object's closing hook runs after the base one, mirroring the order in
            // BeginWrite.
            item.EndWrite(writer);
        }

        /// <summary>
        /// Call this at the beginning of the Read-operation on any child classes
        /// </summary>
        public override void BeginRead(BinaryReader reader, ref object obj)
        {
            base.BeginRead(reader, ref obj);
            ParisObject item = (ParisObject)obj;
            // Same base-first order as BeginWrite, so each read hook sees the stream at the same
            // place its write hook left it.
            item.BeginRead(reader);
        }

        /// <summary>
        /// Call this at the end of the Read-operation on any child classes
        /// </summary>		
        public override void EndRead(BinaryReader reader, ref object obj)
        {
            base.EndRead(reader, ref obj);
            ParisObject item = (ParisObject)obj;
            item.EndRead(reader);
        }

        /// <summary>
        /// Write the Object in Binary format.
        /// </summary>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            ParisObject item = (ParisObject)obj;
            // BinaryWriter.Write(string) throws on null, so null is saved as "".
            writer.Write(item.InstanceProperties == null ? "" : item.InstanceProperties);
        }

        /// <summary>
        /// Get the list of type names this class depends on.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            ParisObject item = (ParisObject)obj;
            List<string> Files = base.GetDependencies(obj);
            Files.Add(typeof(ParisObjectReadWriter).AssemblyQualifiedName);
            return Files;
        }
    }
}
