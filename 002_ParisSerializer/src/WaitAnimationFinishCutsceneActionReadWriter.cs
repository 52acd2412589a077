/*
 * Serializes WaitAnimationFinishCutsceneAction, which has no fields of its own. Both directions
 * pass straight through to the base CutsceneActionReadWriter, so the stored form holds only the
 * shared action data.
 */
namespace ParisSerializer
{
	using System.Collections.Generic;
    using System.IO;

    using Paris.Engine.BinaryContent;
    using Paris.Engine.Cutscenes;

	public class WaitAnimationFinishCutsceneActionReadWriter : CutsceneActionReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(WaitAnimationFinishCutsceneAction).AssemblyQualifiedName;
		}

        public override int VERSION
		{
			get
			{
                return 585008034;
			}
		}

        public override void Read(BinaryReader reader, ref object obj)
		{
            if (obj == null)
            {
                // Supplies a new action when the caller passes null, so the base Read has an
                // instance to populate and return through ref.
                obj = new WaitAnimationFinishCutsceneAction();
            }

            base.Read(reader, ref obj);

            WaitAnimationFinishCutsceneAction targetObj = (WaitAnimationFinishCutsceneAction)obj;
        }

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
            base.Write(writer, obj, writeType);

            WaitAnimationFinishCutsceneAction targetObj = (WaitAnimationFinishCutsceneAction)obj;
        }

		public override List<string> GetDependencies(object obj)
		{
			WaitAnimationFinishCutsceneAction targetObj = (WaitAnimationFinishCutsceneAction)obj;
            List<string> retVal = base.GetDependencies(obj);
			// Appends this reader-writer's assembly-qualified name to the dependencies the base
			// class reports.
			retVal.Add(typeof(WaitAnimationFinishCutsceneActionReadWriter).AssemblyQualifiedName);
			return retVal;
		}
	}
}
