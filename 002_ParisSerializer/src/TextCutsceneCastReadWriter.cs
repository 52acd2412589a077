/*
 * Serializes a TextCutsceneCast after the shared cast fields, in the same order both ways:
 * alignment, drop shadow flag, font, initial position, outline color, position, scale, text color
 * and localisation id. Enums, colors and vectors are flattened into ints, bytes and floats, while
 * the font is handled by BinaryContentManager. GetDependencies also lists the Alignment enum type.
 */
using System.IO;
using Paris.Engine.BinaryContent;
using System.Collections.Generic;

namespace ParisSerializer
{
	public class TextCutsceneCastReadWriter : CutsceneCastReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(Paris.Engine.Cutscenes.TextCutsceneCast).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return 1589195938;
			}
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			if (obj == null)
			{
				obj = new Paris.Engine.Cutscenes.TextCutsceneCast();
			}
			base.Read(reader, ref obj);
			Paris.Engine.Cutscenes.TextCutsceneCast _tempTextCutsceneCast = (Paris.Engine.Cutscenes.TextCutsceneCast)obj;
			// Alignment is stored as its underlying int and cast back, so any int is accepted,
			// even one with no named Alignment value.
			_tempTextCutsceneCast.Alignment = (Paris.Engine.Graphics.Renderer.Alignment)reader.ReadInt32();
			_tempTextCutsceneCast.DropShadow = reader.ReadBoolean();
			_tempTextCutsceneCast.Font = (Paris.Engine.Graphics.Font.FontID)BinaryContentManager.Singleton.Read(reader);
			float _objectInitialPositionX = reader.ReadSingle();
			float _objectInitialPositionY = reader.ReadSingle();
			float _objectInitialPositionZ = reader.ReadSingle();
			_tempTextCutsceneCast.InitialPosition = new Microsoft.Xna.Framework.Vector3(_objectInitialPositionX, _objectInitialPositionY, _objectInitialPositionZ);
			// OutlineColor is four bytes, R, G, B, A, placed between the two positions.
			byte _objectoutlineColorR = reader.ReadByte();
			byte _objectoutlineColorG = reader.ReadByte();
			byte _objectoutlineColorB = reader.ReadByte();
			byte _objectoutlineColorA = reader.ReadByte();
			_tempTextCutsceneCast.OutlineColor = new Microsoft.Xna.Framework.Color(_objectoutlineColorR, _objectoutlineColorG, _objectoutlineColorB, _objectoutlineColorA);
			float _objectPositionX = reader.ReadSingle();
			float _objectPositionY = reader.ReadSingle();
			float _objectPositionZ = reader.ReadSingle();
			_tempTextCutsceneCast.Position = new Microsoft.Xna.Framework.Vector3(_objectPositionX, _objectPositionY, _objectPositionZ);
			// Scale is a single 4-byte float, read between Position and TextColor.
			_tempTextCutsceneCast.Scale = reader.ReadSingle();
			byte _objecttextColorR = reader.ReadByte();
			byte _objecttextColorG = reader.ReadByte();
			byte _objecttextColorB = reader.ReadByte();
			byte _objecttextColorA = reader.ReadByte();
			_tempTextCutsceneCast.TextColor = new Microsoft.Xna.Framework.Color(_objecttextColorR, _objecttextColorG, _objecttextColorB, _objecttextColorA);
			// The localisation id is stored as its ID string and rebuilt with the LocID
			// constructor.
			_tempTextCutsceneCast.TextID = new Paris.Engine.Localisation.LocID(reader.ReadString());
		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			Paris.Engine.Cutscenes.TextCutsceneCast _tempTextCutsceneCast = (Paris.Engine.Cutscenes.TextCutsceneCast)obj;
			// The value is cast to int so the writer emits 4 bytes, which matches ReadInt32 in
			// Read.
			writer.Write((int)_tempTextCutsceneCast.Alignment);
			writer.Write(_tempTextCutsceneCast.DropShadow);
			BinaryContentManager.Singleton.Save(writer, _tempTextCutsceneCast.Font);
			writer.Write(_tempTextCutsceneCast.InitialPosition.X);
			writer.Write(_tempTextCutsceneCast.InitialPosition.Y);
			writer.Write(_tempTextCutsceneCast.InitialPosition.Z);
			writer.Write(_tempTextCutsceneCast.OutlineColor.R);
			writer.Write(_tempTextCutsceneCast.OutlineColor.G);
			writer.Write(_tempTextCutsceneCast.OutlineColor.B);
			writer.Write(_tempTextCutsceneCast.OutlineColor.A);
			writer.Write(_tempTextCutsceneCast.Position.X);
			writer.Write(_tempTextCutsceneCast.Position.Y);
			writer.Write(_tempTextCutsceneCast.Position.Z);
			writer.Write(_tempTextCutsceneCast.Scale);
			writer.Write(_tempTextCutsceneCast.TextColor.R);
			writer.Write(_tempTextCutsceneCast.TextColor.G);
			writer.Write(_tempTextCutsceneCast.TextColor.B);
			writer.Write(_tempTextCutsceneCast.TextColor.A);
			// TextID.ID goes last as a string, and Read turns it back into a LocID.
			writer.Write(_tempTextCutsceneCast.TextID.ID);
		}

		public override List<string> GetDependencies(object obj)
		{
			Paris.Engine.Cutscenes.TextCutsceneCast _tempTextCutsceneCast = (Paris.Engine.Cutscenes.TextCutsceneCast)obj;
			List<string> _return = base.GetDependencies(obj);
			_return.Add(typeof(TextCutsceneCastReadWriter).AssemblyQualifiedName);
			// The Alignment enum's type name is listed as well, alongside this serializer's own.
			_return.Add(typeof(Paris.Engine.Graphics.Renderer.Alignment).AssemblyQualifiedName);
			return _return;
		}
	}
}
