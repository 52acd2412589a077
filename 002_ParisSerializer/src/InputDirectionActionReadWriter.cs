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
    public class InputDirectionActionReadWriter : BaseInputActionReadWriter
    {
        /// <summary>
        /// Returns the Full Name of the class that this is meant to Serialize.
        /// </summary>
        public override string LinkedClass()
        {
            return typeof(InputDirectionAction).AssemblyQualifiedName;
        }

        /// <summary>
        /// Version of the class that this serializes. This helps ensure that two classes that should be the same have the same version.
        /// </summary>
        public override int VERSION
        {
            // Layout version for InputDirectionAction.
            get { return -1027926570; }
        }

        /// <summary>
        /// Read the object in binary format.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            // The base read makes no instance, so one is made here before it runs.
            if (obj == null)
                obj = new InputDirectionAction();
            base.Read(reader, ref obj);
            InputDirectionAction item = (InputDirectionAction)obj;
            int ActionsCount = reader.ReadInt32();
            // The stored count sets the array size; a negative count throws here, and zero gives
            // an empty array.
            item.Actions = new string[ActionsCount];
            for (int ActionsIterator = 0; ActionsIterator < ActionsCount; ActionsIterator++)
            {
                // A saved null entry was written as "", so it comes back as an empty string.
                string referenceActions = reader.ReadString();
                item.Actions[ActionsIterator] = referenceActions;
            }
        }

        /// <summary>
        /// Write the Object in Binary format.
        /// </summary>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            InputDirectionAction item = (InputDirectionAction)obj;
            // Length first, then each entry; Actions must not be null when writing.
            writer.Write(item.Actions.Length);
            for (int ActionsIterator = 0; ActionsIterator < item.Actions.Length; ActionsIterator++)
            {
                // Null entries become "" because BinaryWriter.Write(string) throws on null.
                writer.Write(item.Actions[ActionsIterator] == null ? "" : item.Actions[ActionsIterator]);
            }
        }

        /// <summary>
        /// Get the list of type names this class depends on.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            InputDirectionAction item = (InputDirectionAction)obj;
            List<string> Files = base.GetDependencies(obj);
            Files.Add(typeof(InputDirectionActionReadWriter).AssemblyQualifiedName);
            return Files;
        }
    }
}
