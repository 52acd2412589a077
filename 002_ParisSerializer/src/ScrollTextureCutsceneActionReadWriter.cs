/*
 * Serializes a ScrollTextureCutsceneAction as the base data, a float duration and a
 * three-component scroll speed. Read consumes exactly the 16 bytes Write appends: four floats in
 * Duration, X, Y, Z order.
 */
namespace ParisSerializer
{
	using System.Collections.Generic;
    using System.IO;

    using Paris.Engine.BinaryContent;
    using Paris.Engine.Cutscenes;

    using Microsoft.Xna.Framework;

	public class ScrollTextureCutsceneActionReadWriter : CutsceneActionReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(ScrollTextureCutsceneAction).AssemblyQualifiedName;
		}

        public override int VERSION
		{
			get
			{
                return 205185097;
			}
		}

        /// <summary>
        /// A null obj is replaced by a new instance before the base Read, so both steps work on the
        /// same object, which is returned through ref.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
		{
            if (obj == null)
            {
                obj = new ScrollTextureCutsceneAction();
            }

            base.Read(reader, ref obj);

            ScrollTextureCutsceneAction targetObj = (ScrollTextureCutsceneAction)obj;

            targetObj.Duration = reader.ReadSingle();
            // The components are read one after another and only then combined into a Vector3,
            // matching the X, Y, Z order of the writes below.
            float tmp_scrollSpeed_X = reader.ReadSingle();
            float tmp_scrollSpeed_Y = reader.ReadSingle();
            float tmp_scrollSpeed_Z = reader.ReadSingle();
            targetObj.ScrollSpeed = new Vector3(tmp_scrollSpeed_X, tmp_scrollSpeed_Y, tmp_scrollSpeed_Z);
        }

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
            base.Write(writer, obj, writeType);

            ScrollTextureCutsceneAction targetObj = (ScrollTextureCutsceneAction)obj;

            writer.Write(targetObj.Duration);
            writer.Write(targetObj.ScrollSpeed.X);
            writer.Write(targetObj.ScrollSpeed.Y);
            writer.Write(targetObj.ScrollSpeed.Z);
        }

		public override List<string> GetDependencies(object obj)
		{
			ScrollTextureCutsceneAction targetObj = (ScrollTextureCutsceneAction)obj;
            List<string> retVal = base.GetDependencies(obj);
			// Adds this reader-writer's assembly-qualified name after the base dependencies.
			retVal.Add(typeof(ScrollTextureCutsceneActionReadWriter).AssemblyQualifiedName);
			return retVal;
		}
	}
}
