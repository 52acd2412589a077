using Paris.Engine;
using Paris.Engine.BinaryContent;
using Paris.Engine.Scene;
using System;
using System.Collections.Generic;
using System.IO;

namespace ParisSerializer
{
    /// <summary>
    /// This is an Auto Generated Class for reading/writing files in binary format.
    /// </summary>
    public class GameCamera2dReadWriter : GameObject2dReadWriter
    {
        /// <summary>
        /// Returns the Full Name of the class that this is meant to Serialize.
        /// </summary>
        public override string LinkedClass()
        {
            // Assembly-qualified name of GameCamera2d; this string is the key that picks this
            // converter.
            return typeof(GameCamera2d).AssemblyQualifiedName;
        }

        /// <summary>
        /// Version of the class that this serializes. This helps ensure that two classes that should be the same have the same version.
        /// </summary>
        public override int VERSION
        {
            // Layout version; change it whenever the fields written by this converter change.
            get { return 394663205; }
        }

        /// <summary>
        /// Read the object in binary format.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
                obj = new GameCamera2d();
            // GameCamera2d stores nothing beyond the GameObject2d fields, so the base read is all
            // there is.
            base.Read(reader, ref obj);
            GameCamera2d item = (GameCamera2d)obj;
        }

        /// <summary>
        /// Write the Object in Binary format.
        /// </summary>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            // No camera-specific fields follow, and Read expects none.
            base.Write(writer, obj, writeType);
            GameCamera2d item = (GameCamera2d)obj;

        }

        /// <summary>
        /// Get the list of type names this class depends on.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            GameCamera2d item = (GameCamera2d)obj;
            List<string> Files = base.GetDependencies(obj);
            // Only this converter is added; no enum or field types of its own are needed.
            Files.Add(typeof(GameCamera2dReadWriter).AssemblyQualifiedName);
            return Files;
        }
    }
}
