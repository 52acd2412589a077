/*
 * Serializes a TextureCutsceneCast after the shared cast fields: an initial position, a wrap flag,
 * the current position and a texture path. Read and Write must keep that order, and a null path is
 * stored as an empty string.
 */
using System.IO;
using Paris.Engine.BinaryContent;
using System.Collections.Generic;

namespace ParisSerializer
{
	public class TextureCutsceneCastReadWriter : CutsceneCastReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(Paris.Engine.Cutscenes.TextureCutsceneCast).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return -2123396268;
			}
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			// Creates the object when none is passed and returns it through ref before base.Read
			// runs.
			if (obj == null)
			{
				obj = new Paris.Engine.Cutscenes.TextureCutsceneCast();
			}
			base.Read(reader, ref obj);
			Paris.Engine.Cutscenes.TextureCutsceneCast _tempTextureCutsceneCast = (Paris.Engine.Cutscenes.TextureCutsceneCast)obj;
			float _objectInitialPositionX = reader.ReadSingle();
			float _objectInitialPositionY = reader.ReadSingle();
			float _objectInitialPositionZ = reader.ReadSingle();
			_tempTextureCutsceneCast.InitialPosition = new Microsoft.Xna.Framework.Vector3(_objectInitialPositionX, _objectInitialPositionY, _objectInitialPositionZ);
			// The 1-byte IsWrapped flag sits between the two 12-byte vectors, so the fixed part is
			// 25 bytes before the path string.
			_tempTextureCutsceneCast.IsWrapped = reader.ReadBoolean();
			float _objectPositionX = reader.ReadSingle();
			float _objectPositionY = reader.ReadSingle();
			float _objectPositionZ = reader.ReadSingle();
			_tempTextureCutsceneCast.Position = new Microsoft.Xna.Framework.Vector3(_objectPositionX, _objectPositionY, _objectPositionZ);
			// TexturePath comes last; a path that was null when written comes back as empty.
			_tempTextureCutsceneCast.TexturePath = reader.ReadString();
		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			Paris.Engine.Cutscenes.TextureCutsceneCast _tempTextureCutsceneCast = (Paris.Engine.Cutscenes.TextureCutsceneCast)obj;
			writer.Write(_tempTextureCutsceneCast.InitialPosition.X);
			writer.Write(_tempTextureCutsceneCast.InitialPosition.Y);
			writer.Write(_tempTextureCutsceneCast.InitialPosition.Z);
			writer.Write(_tempTextureCutsceneCast.IsWrapped);
			writer.Write(_tempTextureCutsceneCast.Position.X);
			writer.Write(_tempTextureCutsceneCast.Position.Y);
			writer.Write(_tempTextureCutsceneCast.Position.Z);
			writer.Write(_tempTextureCutsceneCast.TexturePath == null ? "" : _tempTextureCutsceneCast.TexturePath);
		}

		public override List<string> GetDependencies(object obj)
		{
			Paris.Engine.Cutscenes.TextureCutsceneCast _tempTextureCutsceneCast = (Paris.Engine.Cutscenes.TextureCutsceneCast)obj;
			List<string> _return = base.GetDependencies(obj);
			_return.Add(typeof(TextureCutsceneCastReadWriter).AssemblyQualifiedName);
			return _return;
		}
	}
}
