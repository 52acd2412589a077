/*
 * Converts a DebugSaveGameEditor to and from a binary stream by adding two font values after the
 * GameMenuReadWriter layout. Read and Write each call the base first, then handle the heading font
 * and the main font in that order. GetDependencies adds this read-writer's name to the base list.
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
    public class DebugSaveGameEditorReadWriter : GameMenuReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.Menu.DebugSaveGameEditor).AssemblyQualifiedName;
        }
        public override int VERSION
        { get { return -1427249649; } }
        public override void Read(BinaryReader reader, ref object obj)
        {
            // When no instance is supplied, a DebugSaveGameEditor is created so base.Read has an
            // object of the right type to fill.
            if (obj == null) { obj = new Paris.Engine.Menu.DebugSaveGameEditor(); }
            base.Read(reader, ref obj);
            Paris.Engine.Menu.DebugSaveGameEditor DebugSaveGameEditorCast = (Paris.Engine.Menu.DebugSaveGameEditor)obj;
            // Both fonts are stored as plain Int32 values with the heading font first. Swapping
            // these lines without also swapping Write would exchange the two fonts on load.
            DebugSaveGameEditorCast.HeadingFont = reader.ReadInt32();
            DebugSaveGameEditorCast.MainFont = reader.ReadInt32();
        }

        public override void Write(BinaryWriter writer, object obj, Boolean writeType)
        {
            base.Write(writer, obj, writeType);
            Paris.Engine.Menu.DebugSaveGameEditor DebugSaveGameEditorCast = (Paris.Engine.Menu.DebugSaveGameEditor)obj;
            // The write order must match the read order exactly: HeadingFont, then MainFont.
            writer.Write(DebugSaveGameEditorCast.HeadingFont);
            writer.Write(DebugSaveGameEditorCast.MainFont);
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Engine.Menu.DebugSaveGameEditor DebugSaveGameEditorCast = (Paris.Engine.Menu.DebugSaveGameEditor)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof (DebugSaveGameEditorReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
