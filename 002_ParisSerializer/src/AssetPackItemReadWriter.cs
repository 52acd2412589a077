/*
 * Converts an AssetPackItem, a pair of path strings, to and from a binary stream on top of the
 * BinaryReadWriter base layout. Read runs the base first and then reads the original and
 * replacement paths. Write emits the two paths in the same order. AssetPackReadWriter stores these
 * items as nested records.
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
    public class AssetPackItemReadWriter : Paris.Engine.BinaryContent.BinaryReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.AssetPacks.AssetPackItem).AssemblyQualifiedName;
        }
        public override int VERSION
        { get { return -777805847; } }
        public override void Read(BinaryReader reader, ref object obj)
        {
            // A null obj is replaced with a new AssetPackItem before the base read fills it.
            if (obj == null) { obj = new Paris.Engine.AssetPacks.AssetPackItem(); }
            base.Read(reader, ref obj);
            Paris.Engine.AssetPacks.AssetPackItem AssetPackItemCast = (Paris.Engine.AssetPacks.AssetPackItem)obj;
            // Both paths are length-prefixed strings. Because Write turns null into "", a missing
            // path comes back as an empty string, not null.
            AssetPackItemCast.OriginalPath = reader.ReadString();
            AssetPackItemCast.ReplacementPath = reader.ReadString();
        }

        public override void Write(BinaryWriter writer, object obj, Boolean writeType)
        {
            base.Write(writer, obj, writeType);
            Paris.Engine.AssetPacks.AssetPackItem AssetPackItemCast = (Paris.Engine.AssetPacks.AssetPackItem)obj;
            // OriginalPath must stay ahead of ReplacementPath here, because Read takes them in
            // that order.
            writer.Write((AssetPackItemCast.OriginalPath == null) ? "" : AssetPackItemCast.OriginalPath);
            writer.Write((AssetPackItemCast.ReplacementPath == null) ? "" : AssetPackItemCast.ReplacementPath);
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Engine.AssetPacks.AssetPackItem AssetPackItemCast = (Paris.Engine.AssetPacks.AssetPackItem)obj;
            List<string> dependencies = base.GetDependencies(obj);
            // Only this read-writer's own name is added, because the item has no enum or other
            // typed fields.
            dependencies.Add(typeof (AssetPackItemReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
