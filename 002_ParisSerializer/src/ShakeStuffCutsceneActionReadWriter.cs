/*
 * Converts a ShakeStuffCutsceneAction to binary and back. The layout is: base data, duration,
 * three-component maximum and minimum shake, a second cast Guid as text, and the shake time. Every
 * value is positional, so Read and Write must list fields in the same order, with the Guid string
 * between the vectors and ShakeTime.
 */
namespace ParisSerializer
{
	using System.Collections.Generic;
    using System.IO;

    using Paris.Engine.BinaryContent;
    using Paris.Engine.Cutscenes;

    using Microsoft.Xna.Framework;

	public class ShakeStuffCutsceneActionReadWriter : CutsceneActionReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(ShakeStuffCutsceneAction).AssemblyQualifiedName;
		}

        public override int VERSION
		{
			get
			{
                return 2016371420;
			}
		}

        public override void Read(BinaryReader reader, ref object obj)
		{
            if (obj == null)
            {
                // Creates the action when obj is null, so the base Read and the field assignments
                // below work on one instance.
                obj = new ShakeStuffCutsceneAction();
            }

            base.Read(reader, ref obj);

            ShakeStuffCutsceneAction targetObj = (ShakeStuffCutsceneAction)obj;

            targetObj.Duration = reader.ReadSingle();
            // MaxShake is read before MinShake, each as three floats in X, Y, Z order, matching
            // the writes below.
            float tmp_maxShake_X = reader.ReadSingle();
            float tmp_maxShake_Y = reader.ReadSingle();
            float tmp_maxShake_Z = reader.ReadSingle();
            targetObj.MaxShake = new Vector3(tmp_maxShake_X, tmp_maxShake_Y, tmp_maxShake_Z);
            float tmp_minShake_X = reader.ReadSingle();
            float tmp_minShake_Y = reader.ReadSingle();
            float tmp_minShake_Z = reader.ReadSingle();
            targetObj.MinShake = new Vector3(tmp_minShake_X, tmp_minShake_Y, tmp_minShake_Z);
            // The Guid string is read before ShakeTime because Write emits it there. A malformed
            // string throws a FormatException.
            targetObj.SecondCast = new System.Guid(reader.ReadString());
            targetObj.ShakeTime = reader.ReadSingle();
        }

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
            base.Write(writer, obj, writeType);

            ShakeStuffCutsceneAction targetObj = (ShakeStuffCutsceneAction)obj;

            writer.Write(targetObj.Duration);
            writer.Write(targetObj.MaxShake.X);
            writer.Write(targetObj.MaxShake.Y);
            writer.Write(targetObj.MaxShake.Z);
            writer.Write(targetObj.MinShake.X);
            writer.Write(targetObj.MinShake.Y);
            writer.Write(targetObj.MinShake.Z);
            // After the base data this class writes 4 bytes of duration, 12 + 12 bytes of vectors,
            // 37 bytes of Guid text including its one-byte length prefix, and 4 bytes of
            // ShakeTime, for 69 bytes in all.
            writer.Write(targetObj.SecondCast.ToString());
            writer.Write(targetObj.ShakeTime);
        }

		public override List<string> GetDependencies(object obj)
		{
			ShakeStuffCutsceneAction targetObj = (ShakeStuffCutsceneAction)obj;
            List<string> retVal = base.GetDependencies(obj);
			// Returns the base list with this reader-writer's assembly-qualified name added.
			retVal.Add(typeof(ShakeStuffCutsceneActionReadWriter).AssemblyQualifiedName);
			return retVal;
		}
	}
}
