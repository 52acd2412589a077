/*
 * Stores a SetAlphaCutsceneAction as the base data followed by a single 4-byte float alpha. Read
 * and Write each touch only that one extra field, always after the base call.
 */
namespace ParisSerializer
{
	using System.Collections.Generic;
    using System.IO;

    using Paris.Engine.BinaryContent;
    using Paris.Engine.Cutscenes;

	public class SetAlphaCutsceneActionReadWriter : CutsceneActionReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(SetAlphaCutsceneAction).AssemblyQualifiedName;
		}

        public override int VERSION
		{
			get
			{
                return -593639322;
			}
		}

        public override void Read(BinaryReader reader, ref object obj)
		{
            // Creates the action if none was given, so the base Read has an instance to populate.
            if (obj == null)
            {
                obj = new SetAlphaCutsceneAction();
            }

            base.Read(reader, ref obj);

            SetAlphaCutsceneAction targetObj = (SetAlphaCutsceneAction)obj;

            // This must stay the first value read after the base data, matching the single write
            // in Write.
            targetObj.Alpha = reader.ReadSingle();
        }

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
            base.Write(writer, obj, writeType);

            SetAlphaCutsceneAction targetObj = (SetAlphaCutsceneAction)obj;

            writer.Write(targetObj.Alpha);
        }

		public override List<string> GetDependencies(object obj)
		{
			SetAlphaCutsceneAction targetObj = (SetAlphaCutsceneAction)obj;
            List<string> retVal = base.GetDependencies(obj);
			// Returns the base list extended with this reader-writer's assembly-qualified name.
			retVal.Add(typeof(SetAlphaCutsceneActionReadWriter).AssemblyQualifiedName);
			return retVal;
		}
	}
}
