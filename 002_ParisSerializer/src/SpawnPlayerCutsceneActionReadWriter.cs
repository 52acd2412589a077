/*
 * Serializes a SpawnPlayerCutsceneAction, which adds no fields beyond those of the spawn-action
 * base serializer, so its stream layout matches that base. Read creates the object when none is
 * passed, and GetDependencies appends this serializer's type name.
 */
using System.IO;
using Paris.Engine.BinaryContent;
using System.Collections.Generic;

namespace ParisSerializer
{
	public class SpawnPlayerCutsceneActionReadWriter : BasicSpawnGameObjectCutsceneActionReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(Paris.Engine.Cutscenes.SpawnPlayerCutsceneAction).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return 1343176427;
			}
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			if (obj == null)
			{
				obj = new Paris.Engine.Cutscenes.SpawnPlayerCutsceneAction();
			}
			// All the data comes from the base reader; the cast below only checks the type.
			base.Read(reader, ref obj);
			Paris.Engine.Cutscenes.SpawnPlayerCutsceneAction _tempSpawnPlayerCutsceneAction = (Paris.Engine.Cutscenes.SpawnPlayerCutsceneAction)obj;
		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			Paris.Engine.Cutscenes.SpawnPlayerCutsceneAction _tempSpawnPlayerCutsceneAction = (Paris.Engine.Cutscenes.SpawnPlayerCutsceneAction)obj;
		}

		public override List<string> GetDependencies(object obj)
		{
			Paris.Engine.Cutscenes.SpawnPlayerCutsceneAction _tempSpawnPlayerCutsceneAction = (Paris.Engine.Cutscenes.SpawnPlayerCutsceneAction)obj;
			// The cast above throws InvalidCastException if obj is of another type.
			List<string> _return = base.GetDependencies(obj);
			_return.Add(typeof(SpawnPlayerCutsceneActionReadWriter).AssemblyQualifiedName);
			return _return;
		}
	}
}
