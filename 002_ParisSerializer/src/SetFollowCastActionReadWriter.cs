/*
 * Reads and writes a SetFollowCastAction: the base data, then the followed cast's Guid stored as a
 * length-prefixed string. Read and Write each handle that single field after the base call.
 */
namespace ParisSerializer
{
	using System.Collections.Generic;
    using System.IO;

    using Paris.Engine.BinaryContent;
    using Paris.Engine.Cutscenes;

	public class SetFollowCastActionReadWriter : CutsceneActionReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(SetFollowCastAction).AssemblyQualifiedName;
		}

        public override int VERSION
		{
			get
			{
                return -1379355708;
			}
		}

        public override void Read(BinaryReader reader, ref object obj)
		{
            if (obj == null)
            {
                // Creates the action when obj is null, so the caller gets a populated instance
                // back through ref.
                obj = new SetFollowCastAction();
            }

            base.Read(reader, ref obj);

            SetFollowCastAction targetObj = (SetFollowCastAction)obj;

            // A string that is not a valid Guid makes the Guid constructor throw a
            // FormatException.
            targetObj.FollowCast = new System.Guid(reader.ReadString());
        }

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
            base.Write(writer, obj, writeType);

            SetFollowCastAction targetObj = (SetFollowCastAction)obj;

            // The default Guid text is 36 characters, so this adds 37 bytes including the one-byte
            // length prefix.
            writer.Write(targetObj.FollowCast.ToString());
        }

		public override List<string> GetDependencies(object obj)
		{
			SetFollowCastAction targetObj = (SetFollowCastAction)obj;
            List<string> retVal = base.GetDependencies(obj);
			retVal.Add(typeof(SetFollowCastActionReadWriter).AssemblyQualifiedName);
			return retVal;
		}
	}
}
