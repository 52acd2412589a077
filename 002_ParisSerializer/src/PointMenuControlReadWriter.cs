/*
 * Serializes PointMenuControl after the MenuObjectReadWriter base fields. The three AnimationID
 * references go through BinaryContentManager.Singleton, and the path, offsets, flag and maximum
 * are written directly. Read builds a new control when given null and must consume fields in the
 * exact order Write produced them.
 */
using System;
using System.IO;
using System.Collections.Generic;


using Paris.Engine;
using Paris.Engine.Stages;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Menu.Control;
using Paris.Engine.BinaryContent;



namespace ParisSerializer
{
	public class PointMenuControlReadWriter : MenuObjectReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(PointMenuControl).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return 1220513277;
			}
		}

		public override void Read(BinaryReader reader, ref Object obj)
		{
		if (obj == null) { obj = new PointMenuControl(); }
			base.Read(reader, ref obj);
			var o = (PointMenuControl)obj;
			// The animation IDs are mixed in among the plain values rather than grouped. Each Read
			// call here therefore pairs with the Write call at the same position.
			o.ActiveAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			o.AnimationPath = reader.ReadString();
			o.ArrowAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			o.ArrowOffset = reader.ReadInt32();
			o.DrawArrow = reader.ReadBoolean();
			o.GrayedAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			o.MaxValue = reader.ReadInt32();
			o.PointOffset = reader.ReadInt32();
		}

		public override void Write(BinaryWriter writer, Object obj, Boolean writeType)
		{
			base.Write(writer, obj, writeType);
			var o = (PointMenuControl)obj;
			BinaryContentManager.Singleton.Save(writer, o.ActiveAnimation);
			// A null AnimationPath is stored as an empty string and comes back as "" on read.
			writer.Write(o.AnimationPath == null ? "" : o.AnimationPath);
			BinaryContentManager.Singleton.Save(writer, o.ArrowAnimation);
			writer.Write(o.ArrowOffset);
			writer.Write(o.DrawArrow);
			BinaryContentManager.Singleton.Save(writer, o.GrayedAnimation);
			writer.Write(o.MaxValue);
			writer.Write(o.PointOffset);
		}

		public override List<String> GetDependencies(Object obj)
		{
			var o = (PointMenuControl)obj;
			List<String> dependencies = base.GetDependencies(obj);
			dependencies.Add(typeof(PointMenuControlReadWriter).AssemblyQualifiedName);
			return dependencies;
		}
	}
}
