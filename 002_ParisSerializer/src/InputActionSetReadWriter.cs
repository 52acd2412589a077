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
    public class InputActionSetReadWriter : BinaryReadWriter
    {
        /// <summary>
        /// Returns the Full Name of the class that this is meant to Serialize.
        /// </summary>
        public override string LinkedClass()
        {
            return typeof(InputActionSet).AssemblyQualifiedName;
        }

        /// <summary>
        /// Version of the class that this serializes. This helps ensure that two classes that should be the same have the same version.
        /// </summary>
        public override int VERSION
        {
            // Layout version for InputActionSet.
            get { return 1700791109; }
        }

        /// <summary>
        /// Read the object in binary format.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
                obj = new InputActionSet();
            base.Read(reader, ref obj);
            InputActionSet item = (InputActionSet)obj;
            // Two lists follow in fixed order, actions then direction actions, each as a count and
            // that many entries.
            int JsonActionsCount = reader.ReadInt32();
            for (int JsonActionsIterator = 0; JsonActionsIterator < JsonActionsCount; JsonActionsIterator++)
            {
                // Each entry is read through the content manager, so a HeldInputAction saved here
                // comes back as one.
                Paris.Engine.Input.InputAction referenceJsonActions = (Paris.Engine.Input.InputAction)BinaryContentManager.Singleton.Read(reader);
                // Entries are added to the existing list, so it must already exist on the object.
                item.JsonActions.Add(referenceJsonActions);
            }
            int JsonDirectionActionsCount = reader.ReadInt32();
            for (int JsonDirectionActionsIterator = 0; JsonDirectionActionsIterator < JsonDirectionActionsCount; JsonDirectionActionsIterator++)
            {
                Paris.Engine.Input.InputDirectionAction referenceJsonDirectionActions = (Paris.Engine.Input.InputDirectionAction)BinaryContentManager.Singleton.Read(reader);
                item.JsonDirectionActions.Add(referenceJsonDirectionActions);
            }
            // Name comes after both lists in Write as well.
            item.Name = reader.ReadString();
        }

        /// <summary>
        /// Write the Object in Binary format.
        /// </summary>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            InputActionSet item = (InputActionSet)obj;
            // Count first so Read can load the same number of entries; an empty list writes just
            // 0.
            writer.Write(item.JsonActions.Count);
            for (int JsonActionsIterator = 0; JsonActionsIterator < item.JsonActions.Count; JsonActionsIterator++)
            {
                // Each action is saved with its own type data, which lets subtypes survive the
                // round trip.
                BinaryContentManager.Singleton.Save(writer, item.JsonActions[JsonActionsIterator], null);
            }
            writer.Write(item.JsonDirectionActions.Count);
            for (int JsonDirectionActionsIterator = 0; JsonDirectionActionsIterator < item.JsonDirectionActions.Count; JsonDirectionActionsIterator++)
            {
                BinaryContentManager.Singleton.Save(writer, item.JsonDirectionActions[JsonDirectionActionsIterator], null);
            }
            // A null name is saved as "".
            writer.Write(item.Name == null ? "" : item.Name);
        }

        /// <summary>
        /// Get the list of type names this class depends on.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            InputActionSet item = (InputActionSet)obj;
            List<string> Files = base.GetDependencies(obj);
            Files.Add(typeof(InputActionSetReadWriter).AssemblyQualifiedName);
            return Files;
        }
    }
}
