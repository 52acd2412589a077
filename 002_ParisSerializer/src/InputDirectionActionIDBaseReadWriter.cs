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
    public class InputDirectionActionIDBaseReadWriter : CollectionIDStringReadWriter
    {
        /// <summary>
        /// Returns the Full Name of the class that this is meant to Serialize.
        /// </summary>
        public override string LinkedClass()
        {
            return typeof(InputDirectionActionIDBase).AssemblyQualifiedName;
        }

        /// <summary>
        /// Version of the class that this serializes. This helps ensure that two classes that should be the same have the same version.
        /// </summary>
        public override int VERSION
        {
            // Layout version for InputDirectionActionIDBase.
            get { return 495806857; }
        }

        /// <summary>
        /// Read the object in binary format.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            // Unlike InputActionIDBase, this converter reads no ID of its own; only the base
            // fields are read.
            base.Read(reader, ref obj);
            InputDirectionActionIDBase item = (InputDirectionActionIDBase)obj;
        }

        /// <summary>
        /// Write the Object in Binary format.
        /// </summary>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            // Nothing is written after the base fields; Read must stay empty to match.
            base.Write(writer, obj, writeType);
            InputDirectionActionIDBase item = (InputDirectionActionIDBase)obj;
        }

        /// <summary>
        /// Get the list of type names this class depends on.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            InputDirectionActionIDBase item = (InputDirectionActionIDBase)obj;
            List<string> Files = base.GetDependencies(obj);
            // Only this converter is added to the base list.
            Files.Add(typeof(InputDirectionActionIDBaseReadWriter).AssemblyQualifiedName);
            return Files;
        }
    }
}
