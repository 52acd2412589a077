/*
 * Converts GameObjectData to and from a binary stream, adding its two fields after whatever the
 * BinaryReadWriter base handles. The nested GameObject goes through
 * BinaryContentManager.Singleton, and the template name is a plain string. Read must consume
 * exactly the fields Write emits, in the same order.
 */
using System;
using System.IO;
using System.Collections.Generic;


using Paris.Engine;
using Paris.Engine.Stages;
using Paris.Engine.Graphics.Playfield;
using Paris.Engine.BinaryContent;



namespace ParisSerializer
{
	public class GameObjectDataReadWriter : BinaryReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(GameObjectData).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return 1602104887;
			}
		}

		public override void Read(BinaryReader reader, ref Object obj)
		{
		if (obj == null) { obj = new GameObjectData(); }
			// Base fields come first, then the nested object, then the template name. This matches
			// the order Write uses.
			base.Read(reader, ref obj);
			var o = (GameObjectData)obj;
			o.GameObject = (GameObject2d)BinaryContentManager.Singleton.Read(reader);
			o.GameObjectTemplate = reader.ReadString();
		}

		public override void BeginWrite(BinaryWriter writer, Object obj)
		{
			base.BeginWrite(writer, obj);
			var o = (GameObjectData)obj;
			o.BeginWrite(writer);
		}

		public override void Write(BinaryWriter writer, Object obj, Boolean writeType)
		{
			base.Write(writer, obj, writeType);
			var o = (GameObjectData)obj;
			BinaryContentManager.Singleton.Save(writer, o.GameObject);
			// A null template is stored as an empty string, so it reads back as "" rather than
			// null.
			writer.Write(o.GameObjectTemplate == null ? "" : o.GameObjectTemplate);
		}

		public override List<String> GetDependencies(Object obj)
		{
			var o = (GameObjectData)obj;
			List<String> dependencies = base.GetDependencies(obj);
			dependencies.Add(typeof(GameObjectDataReadWriter).AssemblyQualifiedName);
			return dependencies;
		}
	}
}
