/*
 * Serializes a SetFlashColorCutsceneAction as the base data followed by its target colour, one
 * byte per channel. Read and Write use the same R, G, B, A order, so a colour such as (0, 128,
 * 255, 64) adds exactly 4 bytes and round-trips unchanged.
 */
namespace ParisSerializer
{
	using System.Collections.Generic;
    using System.IO;

    using Paris.Engine.BinaryContent;
    using Paris.Engine.Cutscenes;

    using Microsoft.Xna.Framework;

	public class SetFlashColorCutsceneActionReadWriter : CutsceneActionReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(SetFlashColorCutsceneAction).AssemblyQualifiedName;
		}

        public override int VERSION
		{
			get
			{
                // Returns a fixed constant; this class does not use the value itself.
                return 549363780;
			}
		}

        public override void Read(BinaryReader reader, ref object obj)
		{
            if (obj == null)
            {
                // Supplies a new action when the caller passes null, so the base Read has
                // something to fill.
                obj = new SetFlashColorCutsceneAction();
            }

            base.Read(reader, ref obj);

            SetFlashColorCutsceneAction targetObj = (SetFlashColorCutsceneAction)obj;

            // Channel reads must follow the write order below; reordering them would swap channels
            // rather than fail.
            byte tmp_targetColor_R = reader.ReadByte();
            byte tmp_targetColor_G = reader.ReadByte();
            byte tmp_targetColor_B = reader.ReadByte();
            byte tmp_targetColor_A = reader.ReadByte();
            targetObj.TargetColor = new Color(tmp_targetColor_R, tmp_targetColor_G, tmp_targetColor_B, tmp_targetColor_A);
        }

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
            base.Write(writer, obj, writeType);

            SetFlashColorCutsceneAction targetObj = (SetFlashColorCutsceneAction)obj;

            writer.Write(targetObj.TargetColor.R);
            writer.Write(targetObj.TargetColor.G);
            writer.Write(targetObj.TargetColor.B);
            writer.Write(targetObj.TargetColor.A);
        }

		public override List<string> GetDependencies(object obj)
		{
			SetFlashColorCutsceneAction targetObj = (SetFlashColorCutsceneAction)obj;
            List<string> retVal = base.GetDependencies(obj);
			// Extends the base dependency list with this reader-writer's assembly-qualified name.
			retVal.Add(typeof(SetFlashColorCutsceneActionReadWriter).AssemblyQualifiedName);
			return retVal;
		}
	}
}
