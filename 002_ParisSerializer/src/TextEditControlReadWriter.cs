/*
 * Serializes TextEditControl after the MenuObjectReadWriter base fields. Sounds, the optional text
 * colour and the font are IDs passed to BinaryContentManager.Singleton. The two Vector2 values are
 * each stored as two floats, X then Y. Watermark is stored as its LocID's ID string, and
 * WatermarkColor as four bytes. Read and Write visit the fields in one shared order, so any change
 * must be made to both.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using Paris.Engine;
using Paris.Engine.Stages;
using Paris.Engine.Audio;
using Paris.Engine.Localisation;
using Paris.Engine.Types;
using Paris.Engine.Graphics.Font;
using Paris.Engine.Menu.Control;
using Paris.Engine.BinaryContent;



namespace ParisSerializer
{
	public class TextEditControlReadWriter : MenuObjectReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(TextEditControl).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return 1009853616;
			}
		}

		public override void Read(BinaryReader reader, ref Object obj)
		{
		if (obj == null) { obj = new TextEditControl(); }
			base.Read(reader, ref obj);
			var o = (TextEditControl)obj;
			o.AddSound = (SoundID)BinaryContentManager.Singleton.Read(reader);
			o.AllowCancelToRemoveCharacter = reader.ReadBoolean();
			o.AllowNumbers = reader.ReadBoolean();
			o.AllowSpaces = reader.ReadBoolean();
			// Each Vector2 takes 8 bytes, X then Y. A CursorOffset of (2, -1) is stored as the
			// floats 2 then -1, and the two vectors together add 16 bytes.
			var cursoroffset_x = reader.ReadSingle();
			var cursoroffset_y = reader.ReadSingle();
			o.CursorOffset = new Vector2(cursoroffset_x, cursoroffset_y);
			var cursorsize_x = reader.ReadSingle();
			var cursorsize_y = reader.ReadSingle();
			o.CursorSize = new Vector2(cursorsize_x, cursorsize_y);
			o.DeleteSound = (SoundID)BinaryContentManager.Singleton.Read(reader);
			// MaxCharacters comes before MinCharacters here and in Write. Because both are Int32,
			// swapping only one side would still load without error but would exchange the two
			// limits.
			o.MaxCharacters = reader.ReadInt32();
			o.MinCharacters = reader.ReadInt32();
			o.MoveSound = (SoundID)BinaryContentManager.Singleton.Read(reader);
			o.OnlyUppercase = reader.ReadBoolean();
			o.TextColor = (OptionalColorID)BinaryContentManager.Singleton.Read(reader);
			o.TextFont = (FontID)BinaryContentManager.Singleton.Read(reader);
			// Only the watermark's ID string is stored, and reading wraps it in a new LocID.
			o.Watermark = new LocID(reader.ReadString());
			// The colour is four bytes in R, G, B, A order and is the last value in the stream for
			// this control.
			var watermarkcolor_r = reader.ReadByte();
			var watermarkcolor_g = reader.ReadByte();
			var watermarkcolor_b = reader.ReadByte();
			var watermarkcolor_a = reader.ReadByte();
			o.WatermarkColor = new Color(watermarkcolor_r, watermarkcolor_g, watermarkcolor_b, watermarkcolor_a);
		}

		public override void Write(BinaryWriter writer, Object obj, Boolean writeType)
		{
			base.Write(writer, obj, writeType);
			var o = (TextEditControl)obj;
			BinaryContentManager.Singleton.Save(writer, o.AddSound);
			writer.Write(o.AllowCancelToRemoveCharacter);
			writer.Write(o.AllowNumbers);
			writer.Write(o.AllowSpaces);
			writer.Write(o.CursorOffset.X);
			writer.Write(o.CursorOffset.Y);
			writer.Write(o.CursorSize.X);
			writer.Write(o.CursorSize.Y);
			BinaryContentManager.Singleton.Save(writer, o.DeleteSound);
			writer.Write(o.MaxCharacters);
			writer.Write(o.MinCharacters);
			BinaryContentManager.Singleton.Save(writer, o.MoveSound);
			writer.Write(o.OnlyUppercase);
			BinaryContentManager.Singleton.Save(writer, o.TextColor);
			BinaryContentManager.Singleton.Save(writer, o.TextFont);
				writer.Write(o.Watermark.ID);
			writer.Write(o.WatermarkColor.R);
			writer.Write(o.WatermarkColor.G);
			writer.Write(o.WatermarkColor.B);
			writer.Write(o.WatermarkColor.A);
		}

		public override List<String> GetDependencies(Object obj)
		{
			var o = (TextEditControl)obj;
			List<String> dependencies = base.GetDependencies(obj);
			dependencies.Add(typeof(TextEditControlReadWriter).AssemblyQualifiedName);
			return dependencies;
		}
	}
}
