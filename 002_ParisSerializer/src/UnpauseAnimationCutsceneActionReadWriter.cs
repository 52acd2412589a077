/*
 * Handles UnpauseAnimationCutsceneAction, which adds no fields. Read and Write only delegate to
 * the base CutsceneActionReadWriter, so the stored form is just the shared action data.
 */
namespace ParisSerializer
{
	using System.Collections.Generic;
    using System.IO;

    using Paris.Engine.BinaryContent;
    using Paris.Engine.Cutscenes;

	public class UnpauseAnimationCutsceneActionReadWriter : CutsceneActionReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(UnpauseAnimationCutsceneAction).AssemblyQualifiedName;
		}

        public override int VERSION
		{
			get
			{
                return -179799409;
			}
		}

        public override void Read(BinaryReader reader, ref object obj)
		{
            if (obj == null)
            {
                // Creates the action when obj is null, so the base Read fills a real instance that
                // the caller receives through ref.
                obj = new UnpauseAnimationCutsceneAction();
            }

            base.Read(reader, ref obj);

            UnpauseAnimationCutsceneAction targetObj = (UnpauseAnimationCutsceneAction)obj;
        }

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
            base.Write(writer, obj, writeType);

            UnpauseAnimationCutsceneAction targetObj = (UnpauseAnimationCutsceneAction)obj;
        }

		public override List<string> GetDependencies(object obj)
		{
			UnpauseAnimationCutsceneAction targetObj = (UnpauseAnimationCutsceneAction)obj;
            List<string> retVal = base.GetDependencies(obj);
			// The dependency list is the base list plus this reader-writer's assembly-qualified
			// name.
			retVal.Add(typeof(UnpauseAnimationCutsceneActionReadWriter).AssemblyQualifiedName);
			return retVal;
		}
	}
}
