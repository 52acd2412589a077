/*
 * Stores an UnlockAchievementCutsceneAction as the base data followed by the achievement ID as a
 * 4-byte integer. Read and Write each handle only that field after the base call.
 */
namespace ParisSerializer
{
	using System.Collections.Generic;
    using System.IO;

    using Paris.Engine.BinaryContent;
    using Paris.Engine.Cutscenes;

	public class UnlockAchievementCutsceneActionReadWriter : CutsceneActionReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(UnlockAchievementCutsceneAction).AssemblyQualifiedName;
		}

        public override int VERSION
		{
			get
			{
                return 60181321;
			}
		}

        public override void Read(BinaryReader reader, ref object obj)
		{
            if (obj == null)
            {
                // A null obj is replaced by a new action, so the base Read has an instance that is
                // then returned through ref.
                obj = new UnlockAchievementCutsceneAction();
            }

            base.Read(reader, ref obj);

            UnlockAchievementCutsceneAction targetObj = (UnlockAchievementCutsceneAction)obj;

            // ReadInt32 reads little-endian, matching BinaryWriter.Write(int) below, so an ID of
            // 12 is stored as the bytes 0C 00 00 00.
            targetObj.AchievementID = reader.ReadInt32();
        }

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
            base.Write(writer, obj, writeType);

            UnlockAchievementCutsceneAction targetObj = (UnlockAchievementCutsceneAction)obj;

            writer.Write(targetObj.AchievementID);
        }

		public override List<string> GetDependencies(object obj)
		{
			UnlockAchievementCutsceneAction targetObj = (UnlockAchievementCutsceneAction)obj;
            List<string> retVal = base.GetDependencies(obj);
			// Extends the base dependency list with this reader-writer's assembly-qualified name.
			retVal.Add(typeof(UnlockAchievementCutsceneActionReadWriter).AssemblyQualifiedName);
			return retVal;
		}
	}
}
