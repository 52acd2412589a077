using Paris.Engine;
using Paris.Engine.BinaryContent;
using Paris.Engine.Menu;
using System;
using System.Collections.Generic;
using System.IO;

namespace ParisSerializer
{
    /// <summary>
    /// This is an Auto Generated Class for reading/writing files in binary format.
    /// </summary>
    public class MenuObjectReadWriter : GameObject2dReadWriter
    {
        /// <summary>
        /// Returns the Full Name of the class that this is meant to Serialize.
        /// </summary>
        public override string LinkedClass()
        {
            // The assembly-qualified name is what ties this converter to MenuObject, so renaming
            // or moving that type changes the key.
            return typeof(MenuObject).AssemblyQualifiedName;
        }

        /// <summary>
        /// Version of the class that this serializes. This helps ensure that two classes that should be the same have the same version.
        /// </summary>
        public override int VERSION
        {
            get { return 2018338964; }
        }

        /// <summary>
        /// Read the object in binary format.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            // A caller may pass an existing instance to fill; only when none is given is a new
            // MenuObject made here.
            if (obj == null)
                obj = new MenuObject();
            // The base converter reads its fields first, so the field order in the stream follows
            // the class chain from base to derived.
            base.Read(reader, ref obj);
            MenuObject item = (MenuObject)obj;
        }

        /// <summary>
        /// Call the Read() function for any other child classes
        /// </summary>
        public override void EndRead(BinaryReader reader, ref object obj)
        {
            // Base end-of-read steps run before the object's own, matching the base-first order
            // used for reading fields.
            base.EndRead(reader, ref obj);
            MenuObject item = (MenuObject)obj;
            ((ParisObject)item).EndRead(reader);
        }

        /// <summary>
        /// Write the Object in Binary format.
        /// </summary>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            // Nothing is written after the base fields, so Read must also read nothing more or the
            // stream would drift.
            base.Write(writer, obj, writeType);
            MenuObject item = (MenuObject)obj;

        }

        /// <summary>
        /// Get the list of type names this class depends on.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            MenuObject item = (MenuObject)obj;
            List<string> Files = base.GetDependencies(obj);
            // Each level adds its own converter name to the list built by its base, so the list
            // grows from base to derived.
            Files.Add(typeof(MenuObjectReadWriter).AssemblyQualifiedName);
            return Files;
        }
    }
}
