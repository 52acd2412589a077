/*
 * Converts a BasicSpawnGameObjectCutsceneAction to and from a binary stream. The base
 * CutsceneActionReadWriter handles the shared action data first, then this class adds a cast Guid
 * and a spawn position. Read must consume fields in exactly the order Write emits them, since the
 * stream holds only raw values.
 */
namespace ParisSerializer
{
	using System.Collections.Generic;
    using System.IO;

    using Paris.Engine.BinaryContent;
    using Paris.Engine.Cutscenes;

    using Microsoft.Xna.Framework;

	public class BasicSpawnGameObjectCutsceneActionReadWriter : CutsceneActionReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(BasicSpawnGameObjectCutsceneAction).AssemblyQualifiedName;
		}

        public override int VERSION
		{
			get
			{
                return 529184574;
			}
		}

        /// <summary>
        /// obj must already hold a BasicSpawnGameObjectCutsceneAction. The base call runs first, so
        /// the reads below start right after the shared action data.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
		{
            base.Read(reader, ref obj);

            BasicSpawnGameObjectCutsceneAction targetObj = (BasicSpawnGameObjectCutsceneAction)obj;

            // The Guid is rebuilt from its text form, so a malformed string makes the Guid
            // constructor throw a FormatException.
            targetObj.SpawnTargetCastID = new System.Guid(reader.ReadString());
            float tmp_spawnTargetPosition_X = reader.ReadSingle();
            float tmp_spawnTargetPosition_Y = reader.ReadSingle();
            float tmp_spawnTargetPosition_Z = reader.ReadSingle();
            targetObj.SpawnTargetPosition = new Vector3(tmp_spawnTargetPosition_X, tmp_spawnTargetPosition_Y, tmp_spawnTargetPosition_Z);
        }

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
            base.Write(writer, obj, writeType);

            BasicSpawnGameObjectCutsceneAction targetObj = (BasicSpawnGameObjectCutsceneAction)obj;

            // Guid.ToString() gives the 36-character hyphenated form, which BinaryWriter stores
            // with a one-byte length prefix. With the three 4-byte floats, this class adds 49
            // bytes after the base data.
            writer.Write(targetObj.SpawnTargetCastID.ToString());
            writer.Write(targetObj.SpawnTargetPosition.X);
            writer.Write(targetObj.SpawnTargetPosition.Y);
            writer.Write(targetObj.SpawnTargetPosition.Z);
        }

		public override List<string> GetDependencies(object obj)
		{
			BasicSpawnGameObjectCutsceneAction targetObj = (BasicSpawnGameObjectCutsceneAction)obj;
            List<string> retVal = base.GetDependencies(obj);
			// Returns the base list with this reader-writer's own assembly-qualified name
			// appended.
			retVal.Add(typeof(BasicSpawnGameObjectCutsceneActionReadWriter).AssemblyQualifiedName);
			return retVal;
		}
	}
}
