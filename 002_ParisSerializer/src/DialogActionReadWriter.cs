/*
 * Reads and writes a DialogAction. After the base data come a sound-enabled flag, the sound ID, a
 * float duration and the localisation key string. The sound ID goes through
 * BinaryContentManager.Singleton rather than being written directly, so its stored shape is
 * whatever that manager's Save and Read produce.
 */
namespace ParisSerializer
{
	using System.Collections.Generic;
    using System.IO;

    using Paris.Engine.BinaryContent;
    using Paris.Engine.Cutscenes;

	public class DialogActionReadWriter : CutsceneActionReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(DialogAction).AssemblyQualifiedName;
		}

        public override int VERSION
		{
			get
			{
                return 837498783;
			}
		}

        public override void Read(BinaryReader reader, ref object obj)
		{
            if (obj == null)
            {
                obj = new DialogAction();
            }

            base.Read(reader, ref obj);

            DialogAction targetObj = (DialogAction)obj;

            targetObj.DialogSoundEnabled = reader.ReadBoolean();
            // The value returned by the content manager is cast back to SoundID, so anything else
            // stored at this position makes the cast throw.
            targetObj.DialogSoundID = (Paris.Engine.Audio.SoundID)(BinaryContentManager.Singleton.Read(reader));
            targetObj.Duration = reader.ReadSingle();
            // Rebuilds the localisation key from the raw string that Write took from TextID.ID.
            targetObj.TextID = new Paris.Engine.Localisation.LocID(reader.ReadString());
        }

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
            base.Write(writer, obj, writeType);

            DialogAction targetObj = (DialogAction)obj;

            // One byte for the flag, then the manager-written sound ID, keeping the same order
            // that Read uses.
            writer.Write(targetObj.DialogSoundEnabled);
            BinaryContentManager.Singleton.Save(writer, targetObj.DialogSoundID);
            writer.Write(targetObj.Duration);
            writer.Write(targetObj.TextID.ID);
        }

		public override List<string> GetDependencies(object obj)
		{
			DialogAction targetObj = (DialogAction)obj;
            List<string> retVal = base.GetDependencies(obj);
			retVal.Add(typeof(DialogActionReadWriter).AssemblyQualifiedName);
			return retVal;
		}
	}
}
