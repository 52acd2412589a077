/*
 * Serializes a SetHorizontalFlipCutsceneAction as the base data plus one Boolean flip flag. Read
 * and Write each handle that single byte after delegating the shared data to the base class.
 */
namespace ParisSerializer
{
	using System.Collections.Generic;
    using System.IO;

    using Paris.Engine.BinaryContent;
    using Paris.Engine.Cutscenes;

	public class SetHorizontalFlipCutsceneActionReadWriter : CutsceneActionReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(SetHorizontalFlipCutsceneAction).AssemblyQualifiedName;
		}

        public override int VERSION
		{
			get
			{
                return 1658706854;
			}
		}

        public override void Read(BinaryReader reader, ref object obj)
		{
            if (obj == null)
            {
                // A null obj is replaced by a new action before the base Read runs, and the caller
                // receives it through ref.
                obj = new SetHorizontalFlipCutsceneAction();
            }

            base.Read(reader, ref obj);

            SetHorizontalFlipCutsceneAction targetObj = (SetHorizontalFlipCutsceneAction)obj;

            // ReadBoolean consumes one byte: zero gives false and any other value gives true.
            targetObj.IsFlipped = reader.ReadBoolean();
        }

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
            base.Write(writer, obj, writeType);

            SetHorizontalFlipCutsceneAction targetObj = (SetHorizontalFlipCutsceneAction)obj;

            // BinaryWriter stores true as 1 and false as 0 in a single byte.
            writer.Write(targetObj.IsFlipped);
        }

		public override List<string> GetDependencies(object obj)
		{
			SetHorizontalFlipCutsceneAction targetObj = (SetHorizontalFlipCutsceneAction)obj;
            List<string> retVal = base.GetDependencies(obj);
			retVal.Add(typeof(SetHorizontalFlipCutsceneActionReadWriter).AssemblyQualifiedName);
			return retVal;
		}
	}
}
