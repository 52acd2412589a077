/*
 * Converts a GroupID to and from a binary stream by adding its string ID after the
 * CollectionIDStringReadWriter layout. That base writes no fields of its own, so a GroupID record
 * is the BinaryReadWriter data plus one string.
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
    public class GroupIDReadWriter : CollectionIDStringReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.Scene.GroupID).AssemblyQualifiedName;
        }
        /// <summary>
        /// This value is the same constant returned by the CollectionIDStringIndexedReadWriter and
        /// LanguageIDReadWriter.
        /// </summary>
        public override int VERSION
        { get { return -1345427714; } }
        public override void Read(BinaryReader reader, ref object obj)
        {
            // A GroupID is created here when none is supplied, so base.Read receives an instance
            // to fill.
            if (obj == null) { obj = new Paris.Engine.Scene.GroupID(); }
            base.Read(reader, ref obj);
            Paris.Engine.Scene.GroupID GroupIDCast = (Paris.Engine.Scene.GroupID)obj;
            // The ID is read as a length-prefixed string, mirroring the single write in Write.
            GroupIDCast.ID = reader.ReadString();
        }

        public override void Write(BinaryWriter writer, object obj, Boolean writeType)
        {
            base.Write(writer, obj, writeType);
            Paris.Engine.Scene.GroupID GroupIDCast = (Paris.Engine.Scene.GroupID)obj;
            // A null ID is written as "", so it reads back as an empty string.
            writer.Write((GroupIDCast.ID == null) ? "" : GroupIDCast.ID);
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Engine.Scene.GroupID GroupIDCast = (Paris.Engine.Scene.GroupID)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof (GroupIDReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
