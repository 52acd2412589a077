/*
 * Reads and writes a CreditsCutsceneCast as binary. The shared cast fields go through the base
 * serializer, then a font is handled by BinaryContentManager, then three positions follow. Write
 * and Read must keep these fields in the same order, and GetDependencies appends this serializer's
 * type name to the base list.
 */
using System.IO;
using Paris.Engine.BinaryContent;
using System.Collections.Generic;

namespace ParisSerializer
{
	public class CreditsCutsceneCastReadWriter : CutsceneCastReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(Paris.Engine.Cutscenes.CreditsCutsceneCast).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return 107862319;
			}
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			if (obj == null)
			{
				obj = new Paris.Engine.Cutscenes.CreditsCutsceneCast();
			}
			base.Read(reader, ref obj);
			Paris.Engine.Cutscenes.CreditsCutsceneCast _tempCreditsCutsceneCast = (Paris.Engine.Cutscenes.CreditsCutsceneCast)obj;
			// The font goes through the content manager, and its result is cast back to FontID;
			// the cast throws if the stream yields another type at this point.
			_tempCreditsCutsceneCast.Font = (Paris.Engine.Graphics.Font.FontID)BinaryContentManager.Singleton.Read(reader);
			// Three Vector3 values follow, each as X, Y, Z floats, 36 bytes in all:
			// InitialPosition, then LastPosition, then Position.
			float _objectInitialPositionX = reader.ReadSingle();
			float _objectInitialPositionY = reader.ReadSingle();
			float _objectInitialPositionZ = reader.ReadSingle();
			_tempCreditsCutsceneCast.InitialPosition = new Microsoft.Xna.Framework.Vector3(_objectInitialPositionX, _objectInitialPositionY, _objectInitialPositionZ);
			float _objectLastPositionX = reader.ReadSingle();
			float _objectLastPositionY = reader.ReadSingle();
			float _objectLastPositionZ = reader.ReadSingle();
			_tempCreditsCutsceneCast.LastPosition = new Microsoft.Xna.Framework.Vector3(_objectLastPositionX, _objectLastPositionY, _objectLastPositionZ);
			float _objectPositionX = reader.ReadSingle();
			float _objectPositionY = reader.ReadSingle();
			float _objectPositionZ = reader.ReadSingle();
			_tempCreditsCutsceneCast.Position = new Microsoft.Xna.Framework.Vector3(_objectPositionX, _objectPositionY, _objectPositionZ);
		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			Paris.Engine.Cutscenes.CreditsCutsceneCast _tempCreditsCutsceneCast = (Paris.Engine.Cutscenes.CreditsCutsceneCast)obj;
			// Font is saved first, so the matching Read finds it right after the base fields.
			BinaryContentManager.Singleton.Save(writer, _tempCreditsCutsceneCast.Font);
			writer.Write(_tempCreditsCutsceneCast.InitialPosition.X);
			writer.Write(_tempCreditsCutsceneCast.InitialPosition.Y);
			writer.Write(_tempCreditsCutsceneCast.InitialPosition.Z);
			writer.Write(_tempCreditsCutsceneCast.LastPosition.X);
			writer.Write(_tempCreditsCutsceneCast.LastPosition.Y);
			writer.Write(_tempCreditsCutsceneCast.LastPosition.Z);
			writer.Write(_tempCreditsCutsceneCast.Position.X);
			writer.Write(_tempCreditsCutsceneCast.Position.Y);
			writer.Write(_tempCreditsCutsceneCast.Position.Z);
		}

		public override List<string> GetDependencies(object obj)
		{
			Paris.Engine.Cutscenes.CreditsCutsceneCast _tempCreditsCutsceneCast = (Paris.Engine.Cutscenes.CreditsCutsceneCast)obj;
			List<string> _return = base.GetDependencies(obj);
			_return.Add(typeof(CreditsCutsceneCastReadWriter).AssemblyQualifiedName);
			return _return;
		}
	}
}
