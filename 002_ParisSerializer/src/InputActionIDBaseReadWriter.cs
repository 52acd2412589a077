using Paris.Engine;
using Paris.Engine.BinaryContent;
using Paris.Engine.Input;
using System;
using System.Collections.Generic;
using System.IO;

namespace ParisSerializer
{
    /// <summary>
    /// This is an Auto Generated Class for reading/writing files in binary format.
    /// </summary>
    public class InputActionIDBaseReadWriter : CollectionIDStringReadWriter
    {
        /// <summary>
        /// Returns the Full Name of the class that this is meant to Serialize.
        /// </summary>
        public override string LinkedClass()
        {
            return typeof(InputActionIDBase).AssemblyQualifiedName;
        }

        /// <summary>
        /// Version of the class that this serializes. This helps ensure that two classes that should be the same have the same version.
        /// </summary>
        public override int VERSION
        {
            // Layout version for InputActionIDBase.
            get { return -1345427714; }
        }

        /// <summary>
        /// Read the object in binary format.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            // No instance is created here; a subclass converter must pass one in.
            base.Read(reader, ref obj);
            InputActionIDBase item = (InputActionIDBase)obj;
            ((CollectionID<string>)item).ID = reader.ReadString();
        }

        /// <summary>
        /// Write the Object in Binary format.
        /// </summary>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            // The ID string comes after whatever the base writes; Read takes it in the same place.
            base.Write(writer, obj, writeType);
            InputActionIDBase item = (InputActionIDBase)obj;
            // A null ID is saved as "", so it loads back as an empty string.
            writer.Write(((CollectionID<string>)item).ID == null ? "" : ((CollectionID<string>)item).ID);
        }

        /// <summary>
        /// Get the list of type names this class depends on.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            InputActionIDBase item = (InputActionIDBase)obj;
            List<string> Files = base.GetDependencies(obj);
            // Adds this converter after those listed by the base.
            Files.Add(typeof(InputActionIDBaseReadWriter).AssemblyQualifiedName);
            return Files;
        }
    }
}
