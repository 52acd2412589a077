/*
 * Converts an AssetPack to and from a binary stream on top of the BinaryReadWriter base layout.
 * Scalar fields are written directly. The item list and the two language values are handed to
 * BinaryContentManager.Singleton as nested records. Read and Write walk the same sequence:
 * unlisted flag, item count, items, Language, Language2, then SourcePath.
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
    public class AssetPackReadWriter : Paris.Engine.BinaryContent.BinaryReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.AssetPacks.AssetPack).AssemblyQualifiedName;
        }
        public override int VERSION
        { get { return 1864438602; } }
        public override void Read(BinaryReader reader, ref object obj)
        {
            // A new AssetPack is created only when no instance was supplied.
            if (obj == null) { obj = new Paris.Engine.AssetPacks.AssetPack(); }
            base.Read(reader, ref obj);
            Paris.Engine.AssetPacks.AssetPack AssetPackCast = (Paris.Engine.AssetPacks.AssetPack)obj;
            AssetPackCast.IsUnlisted = reader.ReadBoolean();
            // The item count is read first so the loop knows how many nested records follow. A
            // count of zero or less reads no items. Because Items.Add appends, items already in a
            // supplied AssetPack stay ahead of the loaded ones.
            int ItemsCount = reader.ReadInt32();
            for (int i = 0; i < ItemsCount; ++i)
            {
                // Each item is read through the content manager rather than field by field, and
                // the cast throws if the record read there is not an AssetPackItem.
                Paris.Engine.AssetPacks.AssetPackItem ItemsI = (Paris.Engine.AssetPacks.AssetPackItem)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
                AssetPackCast.Items.Add(ItemsI);
            }
            // Language and Language2 are nested records, so their exact byte layout is decided by
            // whatever the manager writes for them in Save.
            AssetPackCast.Language = (Paris.Engine.Localisation.LanguageID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
            AssetPackCast.Language2 = (Paris.Engine.Localisation.LanguageID)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
            AssetPackCast.SourcePath = reader.ReadString();
        }
        
        public override void Write(BinaryWriter writer, object obj, Boolean writeType)
        {
            base.Write(writer, obj, writeType);
            Paris.Engine.AssetPacks.AssetPack AssetPackCast = (Paris.Engine.AssetPacks.AssetPack)obj;
            writer.Write(AssetPackCast.IsUnlisted);
            // The count is written before the items to match the count-then-loop shape that Read
            // expects.
            writer.Write(AssetPackCast.Items.Count);
            for (int i = 0; i < AssetPackCast.Items.Count; ++i)
            {
                Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, AssetPackCast.Items[i]);
            }
            Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, AssetPackCast.Language);
            Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, AssetPackCast.Language2);
            // A null SourcePath is written as "" and therefore reads back as an empty string.
            writer.Write((AssetPackCast.SourcePath == null) ? "" : AssetPackCast.SourcePath);
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Engine.AssetPacks.AssetPack AssetPackCast = (Paris.Engine.AssetPacks.AssetPack)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof (AssetPackReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
