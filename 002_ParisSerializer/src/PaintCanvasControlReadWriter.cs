/*
 * Serializes PaintCanvasControl after the MenuObjectReadWriter base fields: three integer canvas
 * settings, three colours, a grid line size and three SoundID references. Colours are packed as
 * four bytes each in R, G, B, A order and rebuilt with the Color constructor, while sounds are
 * passed to BinaryContentManager.Singleton. Read and Write list the fields in one fixed order, so
 * adding or moving a field means changing both methods the same way.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using Paris.Engine;
using Paris.Engine.Audio;
using Paris.Engine.Menu;
using Paris.Engine.Stages;
using Paris.Engine.Menu.Control;
using Paris.Engine.BinaryContent;



namespace ParisSerializer
{
	public class PaintCanvasControlReadWriter : MenuObjectReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(PaintCanvasControl).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return -1573862375;
			}
		}

		public override void Read(BinaryReader reader, ref Object obj)
		{
		if (obj == null) { obj = new PaintCanvasControl(); }
			base.Read(reader, ref obj);
			var o = (PaintCanvasControl)obj;
			// The three integers come in height, scale, width order, matching Write. Swapping two
			// of them on one side only would still load without error, because all three are
			// Int32, but the values would land in the wrong fields.
			o.CanvasHeight = reader.ReadInt32();
			o.CanvasPixelScale = reader.ReadInt32();
			o.CanvasWidth = reader.ReadInt32();
			// Each colour takes exactly four bytes, so the three colours add 12 bytes. For
			// example, a ClearCellColor of (10, 20, 30, 255) is stored as the bytes 10, 20, 30,
			// 255.
			var clearcell_r = reader.ReadByte();
			var clearcell_g = reader.ReadByte();
			var clearcell_b = reader.ReadByte();
			var clearcell_a = reader.ReadByte();
			o.ClearCellColor = new Color(clearcell_r, clearcell_g, clearcell_b, clearcell_a);
			var cursor_r = reader.ReadByte();
			var cursor_g = reader.ReadByte();
			var cursor_b = reader.ReadByte();
			var cursor_a = reader.ReadByte();
			o.CursorColor = new Color(cursor_r, cursor_g, cursor_b, cursor_a);
			// The erase sound sits between the cursor and grid colours in the stream, mirroring
			// its place in Write.
			o.EraseSound = (SoundID)BinaryContentManager.Singleton.Read(reader);
			var grid_r = reader.ReadByte();
			var grid_g = reader.ReadByte();
			var grid_b = reader.ReadByte();
			var grid_a = reader.ReadByte();
			o.GridColor = new Color(grid_r, grid_g, grid_b, grid_a);
			o.GridLineSize = reader.ReadInt32();
			o.MoveSound = (SoundID)BinaryContentManager.Singleton.Read(reader);
			o.PaintSound = (SoundID)BinaryContentManager.Singleton.Read(reader);
		}

		public override void Write(BinaryWriter writer, Object obj, Boolean writeType)
		{
			base.Write(writer, obj, writeType);
			var o = (PaintCanvasControl)obj;
			writer.Write(o.CanvasHeight);
			writer.Write(o.CanvasPixelScale);
			writer.Write(o.CanvasWidth);
			writer.Write(o.ClearCellColor.R);
			writer.Write(o.ClearCellColor.G);
			writer.Write(o.ClearCellColor.B);
			writer.Write(o.ClearCellColor.A);
			writer.Write(o.CursorColor.R);
			writer.Write(o.CursorColor.G);
			writer.Write(o.CursorColor.B);
			writer.Write(o.CursorColor.A);
			BinaryContentManager.Singleton.Save(writer, o.EraseSound);
			writer.Write(o.GridColor.R);
			writer.Write(o.GridColor.G);
			writer.Write(o.GridColor.B);
			writer.Write(o.GridColor.A);
			writer.Write(o.GridLineSize);
			BinaryContentManager.Singleton.Save(writer, o.MoveSound);
			BinaryContentManager.Singleton.Save(writer, o.PaintSound);
		}

		public override List<String> GetDependencies(Object obj)
		{
			var o = (PaintCanvasControl)obj;
			List<String> dependencies = base.GetDependencies(obj);
			dependencies.Add(typeof(PaintCanvasControlReadWriter).AssemblyQualifiedName);
			return dependencies;
		}
	}
}
