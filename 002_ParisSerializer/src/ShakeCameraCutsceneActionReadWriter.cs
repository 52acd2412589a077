/*
 * Handles a ShakeCameraCutsceneAction. After the base data it stores a float duration and a
 * two-component shake amount, 12 bytes in all. Read and Write use the same Duration, X, Y order.
 */
namespace ParisSerializer
{
	using System.Collections.Generic;
    using System.IO;

    using Paris.Engine.BinaryContent;
    using Paris.Engine.Cutscenes;

    using Microsoft.Xna.Framework;

	public class ShakeCameraCutsceneActionReadWriter : CutsceneActionReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(ShakeCameraCutsceneAction).AssemblyQualifiedName;
		}

        public override int VERSION
		{
			get
			{
                return 194150491;
			}
		}

        public override void Read(BinaryReader reader, ref object obj)
		{
            if (obj == null)
            {
                // Creates the action if none was passed in, so the base Read and the assignments
                // below target one instance.
                obj = new ShakeCameraCutsceneAction();
            }

            base.Read(reader, ref obj);

            ShakeCameraCutsceneAction targetObj = (ShakeCameraCutsceneAction)obj;

            targetObj.Duration = reader.ReadSingle();
            // Only X and Y are stored, because Shake is a Vector2.
            float tmp_shake_X = reader.ReadSingle();
            float tmp_shake_Y = reader.ReadSingle();
            targetObj.Shake = new Vector2(tmp_shake_X, tmp_shake_Y);
        }

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
            base.Write(writer, obj, writeType);

            ShakeCameraCutsceneAction targetObj = (ShakeCameraCutsceneAction)obj;

            // Duration is written before the shake components, matching the read order above.
            writer.Write(targetObj.Duration);
            writer.Write(targetObj.Shake.X);
            writer.Write(targetObj.Shake.Y);
        }

		public override List<string> GetDependencies(object obj)
		{
			ShakeCameraCutsceneAction targetObj = (ShakeCameraCutsceneAction)obj;
            List<string> retVal = base.GetDependencies(obj);
			// Appends this reader-writer's assembly-qualified name to the base dependencies.
			retVal.Add(typeof(ShakeCameraCutsceneActionReadWriter).AssemblyQualifiedName);
			return retVal;
		}
	}
}
