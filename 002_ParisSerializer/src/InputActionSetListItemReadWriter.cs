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
    public class InputActionSetListItemReadWriter : BinaryReadWriter
    {
        /// <summary>
        /// Returns the Full Name of the class that this is meant to Serialize.
        /// </summary>
        public override string LinkedClass()
        {
            return typeof(InputActionSetListItem).AssemblyQualifiedName;
        }

        /// <summary>
        /// Version of the class that this serializes. This helps ensure that two classes that should be the same have the same version.
        /// </summary>
        public override int VERSION
        {
            // Layout version for InputActionSetListItem.
            get { return -1201980922; }
        }

        /// <summary>
        /// Read the object in binary format.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
                obj = new InputActionSetListItem();
            base.Read(reader, ref obj);
            InputActionSetListItem item = (InputActionSetListItem)obj;
            // Path is the only field; a null path was saved as "", so it loads as an empty string.
            item.Path = reader.ReadString();
        }

        /// <summary>
        /// Write the Object in Binary format.
        /// </summary>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            InputActionSetListItem item = (InputActionSetListItem)obj;
            // BinaryWriter.Write(string) throws on null, so null becomes "".
            writer.Write(item.Path == null ? "" : item.Path);
        }

        /// <summary>
        /// Get the list of type names this class depends on.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            InputActionSetListItem item = (InputActionSetListItem)obj;
            List<string> Files = base.GetDependencies(obj);
            // Adds this converter to the base list.
            Files.Add(typeof(InputActionSetListItemReadWriter).AssemblyQualifiedName);
            return Files;
        }
    }
}
