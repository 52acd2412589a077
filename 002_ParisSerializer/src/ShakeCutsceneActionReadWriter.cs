/*
 * Serializes a ShakeCutsceneAction: base data, a duration, the maximum and minimum shake as
 * Vector2 pairs, then the shake time. These six 4-byte floats add 24 bytes. Read must take them in
 * the order Write emits them: Duration, MaxShake X and Y, MinShake X and Y, ShakeTime.
 */
namespace ParisSerializer
{
	using System.Collections.Generic;
    using System.IO;

    using Paris.Engine.BinaryContent;
    using Paris.Engine.Cutscenes;

    using Microsoft.Xna.Framework;

	public class ShakeCutsceneActionReadWriter : CutsceneActionReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(ShakeCutsceneAction).AssemblyQualifiedName;
		}

        public override int VERSION
		{
			get
			{
                return 582763001;
			}
		}

        public override void Read(BinaryReader reader, ref object obj)
		{
            if (obj == null)
            {
                // A null obj gets a new action, so the base Read fills the same instance that is
                // returned through ref.
                obj = new ShakeCutsceneAction();
            }

            base.Read(reader, ref obj);

            ShakeCutsceneAction targetObj = (ShakeCutsceneAction)obj;

            targetObj.Duration = reader.ReadSingle();
            // MaxShake comes before MinShake in the stream. Swapping these reads would silently
            // exchange the two vectors rather than throw.
            float tmp_maxShake_X = reader.ReadSingle();
            float tmp_maxShake_Y = reader.ReadSingle();
            targetObj.MaxShake = new Vector2(tmp_maxShake_X, tmp_maxShake_Y);
            float tmp_minShake_X = reader.ReadSingle();
            float tmp_minShake_Y = reader.ReadSingle();
            targetObj.MinShake = new Vector2(tmp_minShake_X, tmp_minShake_Y);
            // ShakeTime is the last value, so it is read after both vectors.
            targetObj.ShakeTime = reader.ReadSingle();
        }

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
            base.Write(writer, obj, writeType);

            ShakeCutsceneAction targetObj = (ShakeCutsceneAction)obj;

            // The write order here defines the layout that Read above must follow exactly.
            writer.Write(targetObj.Duration);
            writer.Write(targetObj.MaxShake.X);
            writer.Write(targetObj.MaxShake.Y);
            writer.Write(targetObj.MinShake.X);
            writer.Write(targetObj.MinShake.Y);
            writer.Write(targetObj.ShakeTime);
        }

		public override List<string> GetDependencies(object obj)
		{
			ShakeCutsceneAction targetObj = (ShakeCutsceneAction)obj;
            List<string> retVal = base.GetDependencies(obj);
			retVal.Add(typeof(ShakeCutsceneActionReadWriter).AssemblyQualifiedName);
			return retVal;
		}
	}
}
