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
    public class HeldInputActionReadWriter : InputActionReadWriter
    {
        /// <summary>
        /// Returns the Full Name of the class that this is meant to Serialize.
        /// </summary>
        public override string LinkedClass()
        {
            return typeof(HeldInputAction).AssemblyQualifiedName;
        }

        /// <summary>
        /// Version of the class that this serializes. This helps ensure that two classes that should be the same have the same version.
        /// </summary>
        public override int VERSION
        {
            // Layout version for HeldInputAction.
            get { return 795616723; }
        }

        /// <summary>
        /// Read the object in binary format.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
                obj = new HeldInputAction();
            // The base chain reads the action fields and the input list first; the two delays come
            // after them.
            base.Read(reader, ref obj);
            HeldInputAction item = (HeldInputAction)obj;
            // InitialDelay then RepeatDelay, each a 4-byte float, the same order Write uses.
            item.InitialDelay = reader.ReadSingle();
            item.RepeatDelay = reader.ReadSingle();
        }

        /// <summary>
        /// Write the Object in Binary format.
        /// </summary>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            HeldInputAction item = (HeldInputAction)obj;
            // The order must match Read: InitialDelay first, then RepeatDelay.
            writer.Write(item.InitialDelay);
            writer.Write(item.RepeatDelay);
        }

        /// <summary>
        /// Get the list of type names this class depends on.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            HeldInputAction item = (HeldInputAction)obj;
            List<string> Files = base.GetDependencies(obj);
            // Adds this converter on top of the InputAction and BaseInputAction entries from the
            // base.
            Files.Add(typeof(HeldInputActionReadWriter).AssemblyQualifiedName);
            return Files;
        }
    }
}
