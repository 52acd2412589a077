/*
 * Handles WaitForContextLoadAction, which adds no fields. Its binary form is exactly what the base
 * CutsceneActionReadWriter reads and writes.
 */
namespace ParisSerializer
{
	using System.Collections.Generic;
    using System.IO;

    using Paris.Engine.BinaryContent;
    using Paris.Engine.Cutscenes;

	public class WaitForContextLoadActionReadWriter : CutsceneActionReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(WaitForContextLoadAction).AssemblyQualifiedName;
		}

        public override int VERSION
		{
			get
			{
                return 1476821;
			}
		}

        public override void Read(BinaryReader reader, ref object obj)
		{
            if (obj == null)
            {
                // A null obj is replaced by a new action before the base Read, and the caller sees
                // it through ref.
                obj = new WaitForContextLoadAction();
            }

            base.Read(reader, ref obj);

            WaitForContextLoadAction targetObj = (WaitForContextLoadAction)obj;
        }

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
            base.Write(writer, obj, writeType);

            WaitForContextLoadAction targetObj = (WaitForContextLoadAction)obj;
        }

		public override List<string> GetDependencies(object obj)
		{
			WaitForContextLoadAction targetObj = (WaitForContextLoadAction)obj;
            List<string> retVal = base.GetDependencies(obj);
			// Returns the base dependency list with this reader-writer's assembly-qualified name
			// added.
			retVal.Add(typeof(WaitForContextLoadActionReadWriter).AssemblyQualifiedName);
			return retVal;
		}
	}
}
