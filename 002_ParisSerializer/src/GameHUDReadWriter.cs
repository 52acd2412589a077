using Paris.Engine;
using Paris.Engine.BinaryContent;
using Paris.Engine.Data;
using Paris.Engine.Scene.HUD;
using System;
using System.Collections.Generic;
using System.IO;

namespace ParisSerializer
{
    /// <summary>
    /// This is an Auto Generated Class for reading/writing files in binary format.
    /// </summary>
    public class GameHUDReadWriter : ParisObjectReadWriter
    {
        /// <summary>
        /// Returns the Full Name of the class that this is meant to Serialize.
        /// </summary>
        public override string LinkedClass()
        {
            // Assembly-qualified name of GameHUD, used to match this converter to the type.
            return typeof(GameHUD).AssemblyQualifiedName;
        }

        /// <summary>
        /// Version of the class that this serializes. This helps ensure that two classes that should be the same have the same version.
        /// </summary>
        public override int VERSION
        {
            // Layout version for GameHUD; it must change whenever the written fields change.
            get { return -776474416; }
        }

        /// <summary>
        /// Read the object in binary format.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
                obj = new GameHUD();
            // Fields come only from the ParisObject base, ending with the InstanceProperties
            // string.
            base.Read(reader, ref obj);
            GameHUD item = (GameHUD)obj;
        }

        /// <summary>
        /// Write the Object in Binary format.
        /// </summary>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            // Nothing is written beyond the base fields, matching Read.
            base.Write(writer, obj, writeType);
            GameHUD item = (GameHUD)obj;

        }

        /// <summary>
        /// Get the list of type names this class depends on.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            GameHUD item = (GameHUD)obj;
            List<string> Files = base.GetDependencies(obj);
            // The list from ParisObjectReadWriter already holds that converter; this adds
            // GameHUD's own.
            Files.Add(typeof(GameHUDReadWriter).AssemblyQualifiedName);
            return Files;
        }
    }
}
