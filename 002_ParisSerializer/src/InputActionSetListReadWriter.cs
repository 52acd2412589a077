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
    public class InputActionSetListReadWriter : BinaryReadWriter
    {
        /// <summary>
        /// Returns the Full Name of the class that this is meant to Serialize.
        /// </summary>
        public override string LinkedClass()
        {
            return typeof(InputActionSetList).AssemblyQualifiedName;
        }

        /// <summary>
        /// Version of the class that this serializes. This helps ensure that two classes that should be the same have the same version.
        /// </summary>
        public override int VERSION
        {
            // Layout version for InputActionSetList.
            get { return -812735892; }
        }

        /// <summary>
        /// Read the object in binary format.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
                obj = new InputActionSetList();
            base.Read(reader, ref obj);
            InputActionSetList item = (InputActionSetList)obj;
            // Int count, then that many items, each read with its own type data.
            int ItemsCount = reader.ReadInt32();
            for (int ItemsIterator = 0; ItemsIterator < ItemsCount; ItemsIterator++)
            {
                Paris.Engine.Input.InputActionSetListItem referenceItems = (Paris.Engine.Input.InputActionSetListItem)BinaryContentManager.Singleton.Read(reader);
                // Items are added to the existing list, so reading into a filled instance keeps
                // its old items.
                item.Items.Add(referenceItems);
            }
        }

        /// <summary>
        /// Write the Object in Binary format.
        /// </summary>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            InputActionSetList item = (InputActionSetList)obj;
            // The count comes first so Read knows how many items follow; zero writes no items.
            writer.Write(item.Items.Count);
            for (int ItemsIterator = 0; ItemsIterator < item.Items.Count; ItemsIterator++)
            {
                // Each item goes through the content manager, which writes it with its own
                // converter.
                BinaryContentManager.Singleton.Save(writer, item.Items[ItemsIterator], null);
            }
        }

        /// <summary>
        /// Get the list of type names this class depends on.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            InputActionSetList item = (InputActionSetList)obj;
            List<string> Files = base.GetDependencies(obj);
            // Adds this converter to the base list.
            Files.Add(typeof(InputActionSetListReadWriter).AssemblyQualifiedName);
            return Files;
        }
    }
}
