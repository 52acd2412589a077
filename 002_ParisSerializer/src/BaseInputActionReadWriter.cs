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
    public class BaseInputActionReadWriter : BinaryReadWriter
    {
        /// <summary>
        /// Returns the Full Name of the class that this is meant to Serialize.
        /// </summary>
        public override string LinkedClass()
        {
            // Assembly-qualified name of BaseInputAction, used to pick this converter.
            return typeof(BaseInputAction).AssemblyQualifiedName;
        }

        /// <summary>
        /// Version of the class that this serializes. This helps ensure that two classes that should be the same have the same version.
        /// </summary>
        public override int VERSION
        {
            // Layout version for BaseInputAction; subclasses carry their own versions.
            get { return 1596299185; }
        }

        /// <summary>
        /// Read the object in binary format.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            // No instance is made here when obj is null; a subclass converter must create one
            // first, or the cast gets null and the next line throws.
            base.Read(reader, ref obj);
            BaseInputAction item = (BaseInputAction)obj;
            // ActionType is stored as its int value, so renumbering the enum changes how old files
            // load.
            item.ActionType = (ActionType)reader.ReadInt32();
            item.AlternateActionName = reader.ReadString();
            item.Name = reader.ReadString();
        }

        /// <summary>
        /// Write the Object in Binary format.
        /// </summary>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            BaseInputAction item = (BaseInputAction)obj;
            writer.Write((int)item.ActionType);
            // Null names are written as "", so after a round trip they come back as empty strings.
            writer.Write(item.AlternateActionName == null ? "" : item.AlternateActionName);
            writer.Write(item.Name == null ? "" : item.Name);
        }

        /// <summary>
        /// Get the list of type names this class depends on.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            BaseInputAction item = (BaseInputAction)obj;
            List<string> Files = base.GetDependencies(obj);
            Files.Add(typeof(BaseInputActionReadWriter).AssemblyQualifiedName);
            // ActionType is listed because its int value is written to the stream.
            Files.Add(typeof(ActionType).AssemblyQualifiedName);
            return Files;
        }
    }
}
