/*
 * Converts a LanguageID to and from a binary stream by adding its string ID after the
 * CollectionIDStringReadWriter layout. AssetPackReadWriter saves its Language and Language2
 * values, which are LanguageID instances, through BinaryContentManager.Singleton.
 */
using System;
using System.Dynamic;
using System.CodeDom;
using System.IO;
using Microsoft.Xna;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

using Paris;

namespace ParisSerializer
{
    public class LanguageIDReadWriter : CollectionIDStringReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.Localisation.LanguageID).AssemblyQualifiedName;
        }
        /// <summary>
        /// This value is the same constant returned by the GroupIDReadWriter and
        /// CollectionIDStringIndexedReadWriter.
        /// </summary>
        public override int VERSION
        { get { return -1345427714; } }
        public override void Read(BinaryReader reader, ref object obj)
        {
            // A LanguageID is created when obj is null, so base.Read and the ID assignment have an
            // instance to work on.
            if (obj == null) { obj = new Paris.Engine.Localisation.LanguageID(); }
            base.Read(reader, ref obj);
            Paris.Engine.Localisation.LanguageID LanguageIDCast = (Paris.Engine.Localisation.LanguageID)obj;
            // The ID is the only field this layer adds, and it is read right after the base data.
            LanguageIDCast.ID = reader.ReadString();
        }

        public override void Write(BinaryWriter writer, object obj, Boolean writeType)
        {
            base.Write(writer, obj, writeType);
            Paris.Engine.Localisation.LanguageID LanguageIDCast = (Paris.Engine.Localisation.LanguageID)obj;
            // A null ID is written as "", so a LanguageID with no ID comes back with an empty
            // string.
            writer.Write((LanguageIDCast.ID == null) ? "" : LanguageIDCast.ID);
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Engine.Localisation.LanguageID LanguageIDCast = (Paris.Engine.Localisation.LanguageID)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof (LanguageIDReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
