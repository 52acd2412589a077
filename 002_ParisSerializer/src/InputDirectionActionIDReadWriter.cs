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
    public class InputDirectionActionIDReadWriter : InputDirectionActionIDBaseReadWriter
    {
        /// <summary>
        /// Returns the Full Name of the class that this is meant to Serialize.
        /// </summary>
        public override string LinkedClass()
        {
            return typeof(InputDirectionActionID).AssemblyQualifiedName;
        }

        /// <summary>
        /// Version of the class that this serializes. This helps ensure that two classes that should be the same have the same version.
        /// </summary>
        public override int VERSION
        {
            // Layout version for InputDirectionActionID.
            get { return 102179134; }
        }

        /// <summary>
        /// Read the object in binary format.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            // The instance must be made here, since neither base converter creates one.
            if (obj == null)
                obj = new InputDirectionActionID();
            // Every field comes from the base converters; this level adds none.
            base.Read(reader, ref obj);
            InputDirectionActionID item = (InputDirectionActionID)obj;
        }

        /// <summary>
        /// Write the Object in Binary format.
        /// </summary>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            // No extra fields are written, matching Read.
            base.Write(writer, obj, writeType);
            InputDirectionActionID item = (InputDirectionActionID)obj;
        }

        /// <summary>
        /// Get the list of type names this class depends on.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            InputDirectionActionID item = (InputDirectionActionID)obj;
            List<string> Files = base.GetDependencies(obj);
            // Adds this converter after the base entries.
            Files.Add(typeof(InputDirectionActionIDReadWriter).AssemblyQualifiedName);
            return Files;
        }
    }
}
