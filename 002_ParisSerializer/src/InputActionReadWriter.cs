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
    public class InputActionReadWriter : BaseInputActionReadWriter
    {
        /// <summary>
        /// Returns the Full Name of the class that this is meant to Serialize.
        /// </summary>
        public override string LinkedClass()
        {
            return typeof(InputAction).AssemblyQualifiedName;
        }

        /// <summary>
        /// Version of the class that this serializes. This helps ensure that two classes that should be the same have the same version.
        /// </summary>
        public override int VERSION
        {
            // Layout version for InputAction; it covers only the fields this converter adds.
            get { return 1015524232; }
        }

        /// <summary>
        /// Read the object in binary format.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            // Creating the instance here lets the base read, which makes none, fill in the shared
            // fields first.
            if (obj == null)
                obj = new InputAction();
            base.Read(reader, ref obj);
            InputAction item = (InputAction)obj;
            // An int count is followed by that many entries, each read through the content manager
            // with its own type data.
            int JsonInputsCount = reader.ReadInt32();
            for (int JsonInputsIterator = 0; JsonInputsIterator < JsonInputsCount; JsonInputsIterator++)
            {
                Paris.Engine.Input.InputData referenceJsonInputs = (Paris.Engine.Input.InputData)BinaryContentManager.Singleton.Read(reader);
                // Entries are added to the existing list, so the list must already exist on the
                // object.
                item.JsonInputs.Add(referenceJsonInputs);
            }
        }

        /// <summary>
        /// Write the Object in Binary format.
        /// </summary>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            InputAction item = (InputAction)obj;
            // The count is written before the entries so Read knows how many to load; an empty
            // list writes just 0.
            writer.Write(item.JsonInputs.Count);
            for (int JsonInputsIterator = 0; JsonInputsIterator < item.JsonInputs.Count; JsonInputsIterator++)
            {
                // Each InputData is saved whole through the content manager, so a subtype keeps
                // its own converter.
                BinaryContentManager.Singleton.Save(writer, item.JsonInputs[JsonInputsIterator], null);
            }
        }

        /// <summary>
        /// Get the list of type names this class depends on.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            InputAction item = (InputAction)obj;
            List<string> Files = base.GetDependencies(obj);
            Files.Add(typeof(InputActionReadWriter).AssemblyQualifiedName);
            return Files;
        }
    }
}
