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
    public class InputActionIDReadWriter : InputActionIDBaseReadWriter
    {
        /// <summary>
        /// Returns the Full Name of the class that this is meant to Serialize.
        /// </summary>
        public override string LinkedClass()
        {
            return typeof(InputActionID).AssemblyQualifiedName;
        }

        /// <summary>
        /// Version of the class that this serializes. This helps ensure that two classes that should be the same have the same version.
        /// </summary>
        public override int VERSION
        {
            // Layout version for InputActionID.
            get { return 201382900; }
        }

        /// <summary>
        /// Read the object in binary format.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            // The instance is made here because the base converters create none.
            if (obj == null)
                obj = new InputActionID();
            // All stored fields, including the ID string, come from InputActionIDBaseReadWriter.
            base.Read(reader, ref obj);
            InputActionID item = (InputActionID)obj;
        }

        /// <summary>
        /// Write the Object in Binary format.
        /// </summary>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            // No extra fields; the layout equals that of the base.
            base.Write(writer, obj, writeType);
            InputActionID item = (InputActionID)obj;
        }

        /// <summary>
        /// Get the list of type names this class depends on.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            InputActionID item = (InputActionID)obj;
            List<string> Files = base.GetDependencies(obj);
            // Adds this converter after the base entries.
            Files.Add(typeof(InputActionIDReadWriter).AssemblyQualifiedName);
            return Files;
        }
    }
}
