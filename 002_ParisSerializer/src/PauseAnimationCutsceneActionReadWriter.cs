/*
 * Handles PauseAnimationCutsceneAction, which has no fields of its own. Its binary form is
 * therefore exactly what the base CutsceneActionReadWriter reads and writes, and Read and Write
 * only delegate.
 */
namespace ParisSerializer
{
	using System.Collections.Generic;
    using System.IO;

    using Paris.Engine.BinaryContent;
    using Paris.Engine.Cutscenes;

	public class PauseAnimationCutsceneActionReadWriter : CutsceneActionReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(PauseAnimationCutsceneAction).AssemblyQualifiedName;
		}

        public override int VERSION
		{
			get
			{
                return -56932567;
			}
		}

        public override void Read(BinaryReader reader, ref object obj)
		{
            // Creates the action when the caller passes null, so the base Read always fills a real
            // instance that flows back through ref obj.
            if (obj == null)
            {
                obj = new PauseAnimationCutsceneAction();
            }

            base.Read(reader, ref obj);

            PauseAnimationCutsceneAction targetObj = (PauseAnimationCutsceneAction)obj;
        }

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
            base.Write(writer, obj, writeType);

            PauseAnimationCutsceneAction targetObj = (PauseAnimationCutsceneAction)obj;
        }

		public override List<string> GetDependencies(object obj)
		{
			PauseAnimationCutsceneAction targetObj = (PauseAnimationCutsceneAction)obj;
            List<string> retVal = base.GetDependencies(obj);
			// The dependency list is the base list plus this reader-writer's assembly-qualified
			// name.
			retVal.Add(typeof(PauseAnimationCutsceneActionReadWriter).AssemblyQualifiedName);
			return retVal;
		}
	}
}
