/*
 * Serializes a ColorFadeCutsceneAction after the base CutsceneActionReadWriter's shared data: a
 * float duration, then the target colour as four bytes in R, G, B, A order. Read mirrors Write
 * field for field, so a new field has to go at the same position in both.
 */
namespace ParisSerializer
{
	using System.Collections.Generic;
    using System.IO;

    using Paris.Engine.BinaryContent;
    using Paris.Engine.Cutscenes;

    using Microsoft.Xna.Framework;

	public class ColorFadeCutsceneActionReadWriter : CutsceneActionReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(ColorFadeCutsceneAction).AssemblyQualifiedName;
		}

        public override int VERSION
		{
			get
			{
                return 2045907022;
			}
		}

        public override void Read(BinaryReader reader, ref object obj)
		{
            // A null obj is replaced by a fresh ColorFadeCutsceneAction, so the base Read and the
            // assignments below have an instance to fill. The caller receives that instance
            // through the ref parameter.
            if (obj == null)
            {
                obj = new ColorFadeCutsceneAction();
            }

            base.Read(reader, ref obj);

            ColorFadeCutsceneAction targetObj = (ColorFadeCutsceneAction)obj;

            targetObj.Duration = reader.ReadSingle();
            // The four channels are read in the same R, G, B, A order that Write emits them.
            byte tmp_targetColor_R = reader.ReadByte();
            byte tmp_targetColor_G = reader.ReadByte();
            byte tmp_targetColor_B = reader.ReadByte();
            byte tmp_targetColor_A = reader.ReadByte();
            targetObj.TargetColor = new Color(tmp_targetColor_R, tmp_targetColor_G, tmp_targetColor_B, tmp_targetColor_A);
        }

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
            base.Write(writer, obj, writeType);

            ColorFadeCutsceneAction targetObj = (ColorFadeCutsceneAction)obj;

            // Adds 8 bytes after the base data: 4 for the float duration and 1 per colour channel.
            writer.Write(targetObj.Duration);
            writer.Write(targetObj.TargetColor.R);
            writer.Write(targetObj.TargetColor.G);
            writer.Write(targetObj.TargetColor.B);
            writer.Write(targetObj.TargetColor.A);
        }

		public override List<string> GetDependencies(object obj)
		{
			ColorFadeCutsceneAction targetObj = (ColorFadeCutsceneAction)obj;
            List<string> retVal = base.GetDependencies(obj);
			// Appends this reader-writer's assembly-qualified name to the base dependency list.
			retVal.Add(typeof(ColorFadeCutsceneActionReadWriter).AssemblyQualifiedName);
			return retVal;
		}
	}
}
