/*
 * Serializes a SpawnGameObjectCutsceneAction. The spawn-action base serializer handles the shared
 * fields, and this class adds the game object path and the pool size, with path before pool size
 * in both Read and Write.
 */
using System.IO;
using Paris.Engine.BinaryContent;
using System.Collections.Generic;

namespace ParisSerializer
{
	public class SpawnGameObjectCutsceneActionReadWriter : BasicSpawnGameObjectCutsceneActionReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(Paris.Engine.Cutscenes.SpawnGameObjectCutsceneAction).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return 585993312;
			}
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			if (obj == null)
			{
				obj = new Paris.Engine.Cutscenes.SpawnGameObjectCutsceneAction();
			}
			base.Read(reader, ref obj);
			Paris.Engine.Cutscenes.SpawnGameObjectCutsceneAction _tempSpawnGameObjectCutsceneAction = (Paris.Engine.Cutscenes.SpawnGameObjectCutsceneAction)obj;
			// The path is a length-prefixed string; a null path was written as empty and so reads
			// back as "".
			_tempSpawnGameObjectCutsceneAction.GameObjectPath = reader.ReadString();
			// Pool size is a raw 4-byte int with no range check here, so a negative stored value
			// is read as it is.
			_tempSpawnGameObjectCutsceneAction.GameObjectPoolSize = reader.ReadInt32();
		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			Paris.Engine.Cutscenes.SpawnGameObjectCutsceneAction _tempSpawnGameObjectCutsceneAction = (Paris.Engine.Cutscenes.SpawnGameObjectCutsceneAction)obj;
			writer.Write(_tempSpawnGameObjectCutsceneAction.GameObjectPath == null ? "" : _tempSpawnGameObjectCutsceneAction.GameObjectPath);
			writer.Write(_tempSpawnGameObjectCutsceneAction.GameObjectPoolSize);
		}

		public override List<string> GetDependencies(object obj)
		{
			Paris.Engine.Cutscenes.SpawnGameObjectCutsceneAction _tempSpawnGameObjectCutsceneAction = (Paris.Engine.Cutscenes.SpawnGameObjectCutsceneAction)obj;
			// Appends this serializer's name after whatever the base returns.
			List<string> _return = base.GetDependencies(obj);
			_return.Add(typeof(SpawnGameObjectCutsceneActionReadWriter).AssemblyQualifiedName);
			return _return;
		}
	}
}
