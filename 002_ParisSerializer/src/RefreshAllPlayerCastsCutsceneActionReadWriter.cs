/*
 * Serializes a RefreshAllPlayerCastsCutsceneAction, which adds no fields of its own, so the stream
 * holds only what the base cut-scene action serializer reads and writes. GetDependencies still
 * appends this serializer's type name to the base list.
 */
using System.IO;
using Paris.Engine.BinaryContent;
using System.Collections.Generic;

namespace ParisSerializer
{
	public class RefreshAllPlayerCastsCutsceneActionReadWriter : CutsceneActionReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(Paris.Engine.Cutscenes.RefreshAllPlayerCastsCutsceneAction).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return 1407412062;
			}
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			// Supplies a new instance when none is given, so base.Read has a concrete object of
			// this type to fill.
			if (obj == null)
			{
				obj = new Paris.Engine.Cutscenes.RefreshAllPlayerCastsCutsceneAction();
			}
			base.Read(reader, ref obj);
			Paris.Engine.Cutscenes.RefreshAllPlayerCastsCutsceneAction _tempRefreshAllPlayerCastsCutsceneAction = (Paris.Engine.Cutscenes.RefreshAllPlayerCastsCutsceneAction)obj;
		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			// Nothing follows the base fields. A new property must be added both here and in Read
			// at the same position.
			Paris.Engine.Cutscenes.RefreshAllPlayerCastsCutsceneAction _tempRefreshAllPlayerCastsCutsceneAction = (Paris.Engine.Cutscenes.RefreshAllPlayerCastsCutsceneAction)obj;
		}

		public override List<string> GetDependencies(object obj)
		{
			Paris.Engine.Cutscenes.RefreshAllPlayerCastsCutsceneAction _tempRefreshAllPlayerCastsCutsceneAction = (Paris.Engine.Cutscenes.RefreshAllPlayerCastsCutsceneAction)obj;
			List<string> _return = base.GetDependencies(obj);
			_return.Add(typeof(RefreshAllPlayerCastsCutsceneActionReadWriter).AssemblyQualifiedName);
			return _return;
		}
	}
}
