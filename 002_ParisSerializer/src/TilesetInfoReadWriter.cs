/*
 * Serializes TilesetInfo's collision values, image details, tile animations and tile size on top
 * of the BinaryReadWriter base. Collisions is a count-prefixed Int32 array that Read replaces
 * outright. TileAnimations is a count-prefixed list whose entries are flattened inline as delay,
 * frame count, name, size and tile index. Read and Write must keep this exact sequence.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using Paris.Engine;
using Paris.Engine.Stages;
using Paris.Engine.Graphics.Playfield;
using Paris.Engine.BinaryContent;



namespace ParisSerializer
{
	public class TilesetInfoReadWriter : BinaryReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(TilesetInfo).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return 1420212944;
			}
		}

		public override void Read(BinaryReader reader, ref Object obj)
		{
		if (obj == null) { obj = new TilesetInfo(); }
			base.Read(reader, ref obj);
			var o = (TilesetInfo)obj;
			Int32 len_collisions = reader.ReadInt32();
			// A fresh array sized by the stored count replaces any existing Collisions. Three
			// entries mean 4 bytes of count followed by 12 bytes of values.
			o.Collisions = new Int32[len_collisions];
			for (int i = 0; i < len_collisions; i++) { Int32 tmp = 0;
			tmp = reader.ReadInt32();
			o.Collisions[i] = tmp;  }
			o.ImageHeight = reader.ReadInt32();
			o.ImagePath = reader.ReadString();
			o.ImageWidth = reader.ReadInt32();
			Int32 len_tileanimations = reader.ReadInt32();
			for (int i = 0; i < len_tileanimations; i++) { TileAnimationInfo tmp = new TileAnimationInfo();
				tmp.Delay = reader.ReadSingle();
				tmp.FrameCount = reader.ReadInt32();
				tmp.Name = reader.ReadString();
				Int32 tmp_x;
				Int32 tmp_y;
			tmp_x = reader.ReadInt32();
			tmp_y = reader.ReadInt32();
			// Size is stored as two Int32 values, X then Y, and rebuilt as a Point.
			tmp.Size = new Point(tmp_x, tmp_y);
			tmp.TileIndex = reader.ReadInt32();
			// Animations are appended to the list already on the object, so the list is not
			// cleared first.
			o.TileAnimations.Add(tmp);  }
			o.TileSize = reader.ReadInt32();
		}

		public override void Write(BinaryWriter writer, Object obj, Boolean writeType)
		{
			base.Write(writer, obj, writeType);
			var o = (TilesetInfo)obj;
			writer.Write(o.Collisions.Length);
			for (int i = 0; i < o.Collisions.Length; i++) { writer.Write(o.Collisions[i]); }
			writer.Write(o.ImageHeight);
			writer.Write(o.ImagePath == null ? "" : o.ImagePath);
			writer.Write(o.ImageWidth);
			writer.Write(o.TileAnimations.Count);
			for (int i = 0; i < o.TileAnimations.Count; i++) { writer.Write(o.TileAnimations[i].Delay);
				writer.Write(o.TileAnimations[i].FrameCount);
				// A null animation name is written as an empty string and reads back as "".
				writer.Write(o.TileAnimations[i].Name == null ? "" : o.TileAnimations[i].Name);
				writer.Write(o.TileAnimations[i].Size.X);
				writer.Write(o.TileAnimations[i].Size.Y);
				writer.Write(o.TileAnimations[i].TileIndex);
				}
			writer.Write(o.TileSize);
		}

		public override List<String> GetDependencies(Object obj)
		{
			var o = (TilesetInfo)obj;
			List<String> dependencies = base.GetDependencies(obj);
			dependencies.Add(typeof(TilesetInfoReadWriter).AssemblyQualifiedName);
			return dependencies;
		}
	}
}
