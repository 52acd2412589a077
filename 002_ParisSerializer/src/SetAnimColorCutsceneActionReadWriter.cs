/*
 * Converts a SetAnimColorCutsceneAction to and from binary: the base data, then the target colour
 * as four single bytes. Write emits R, G, B, A and Read takes them back in that order. For
 * example, an opaque red of (255, 0, 0, 255) occupies 4 bytes and reads back unchanged.
 */
namespace ParisSerializer
{
	using System.Collections.Generic;
    using System.IO;

    using Paris.Engine.BinaryContent;
    using Paris.Engine.Cutscenes;

    using Microsoft.Xna.Framework;

	public class SetAnimColorCutsceneActionReadWriter : CutsceneActionReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(SetAnimColorCutsceneAction).AssemblyQualifiedName;
		}

        public override int VERSION
		{
			get
			{
                // Returns a fixed constant; nothing in this class reads it.
                return 549363780;
			}
		}

        public override void Read(BinaryReader reader, ref object obj)
		{
            if (obj == null)
            {
                // A null obj gets a new instance, so the base Read and the colour assignment work
                // on one object that is returned through ref.
                obj = new SetAnimColorCutsceneAction();
            }

            base.Read(reader, ref obj);

            SetAnimColorCutsceneAction targetObj = (SetAnimColorCutsceneAction)obj;

            byte tmp_targetColor_R = reader.ReadByte();
            byte tmp_targetColor_G = reader.ReadByte();
            byte tmp_targetColor_B = reader.ReadByte();
            byte tmp_targetColor_A = reader.ReadByte();
            // The colour is assembled only after all four bytes are consumed, so the stream
            // position ends exactly after the alpha byte.
            targetObj.TargetColor = new Color(tmp_targetColor_R, tmp_targetColor_G, tmp_targetColor_B, tmp_targetColor_A);
        }

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
            base.Write(writer, obj, writeType);

            SetAnimColorCutsceneAction targetObj = (SetAnimColorCutsceneAction)obj;

            writer.Write(targetObj.TargetColor.R);
            writer.Write(targetObj.TargetColor.G);
            writer.Write(targetObj.TargetColor.B);
            writer.Write(targetObj.TargetColor.A);
        }

		public override List<string> GetDependencies(object obj)
		{
			SetAnimColorCutsceneAction targetObj = (SetAnimColorCutsceneAction)obj;
            List<string> retVal = base.GetDependencies(obj);
			// Appends this reader-writer's assembly-qualified name to the base list.
			retVal.Add(typeof(SetAnimColorCutsceneActionReadWriter).AssemblyQualifiedName);
			return retVal;
		}
	}
}
