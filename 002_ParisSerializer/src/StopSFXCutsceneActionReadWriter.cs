/*
 * Serializes a StopSFXCutsceneAction. After the base-class data it writes the Immediate flag as
 * one byte and then lets the shared BinaryContentManager save the sound ID as its own record. Read
 * mirrors this by reading the flag and then asking the manager for the next record.
 * GetDependencies appends this reader-writer's name to the base list.
 */
using System.Collections.Generic;
using Paris.Engine.BinaryContent;
using Paris.Engine.Localisation;
using Paris.Engine.Cutscenes;
using Paris.Engine.Audio;

namespace ParisSerializer
{
    public class StopSFXCutsceneActionReadWriter : CutsceneActionReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(StopSFXCutsceneAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return 184009889; }
        }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new StopSFXCutsceneAction();
            }
            base.Read(reader, ref obj);
            StopSFXCutsceneAction sfxa = (StopSFXCutsceneAction)obj;
            
            sfxa.Immediate = reader.ReadBoolean();
            // The manager's record must directly follow the flag byte; if it holds an object that
            // is not a SoundID, this cast throws InvalidCastException.
            sfxa.SndID = (SoundID)BinaryContentManager.Singleton.Read(reader);
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            StopSFXCutsceneAction sfxa = (StopSFXCutsceneAction)obj;

            writer.Write(sfxa.Immediate);
            BinaryContentManager.Singleton.Save(writer, sfxa.SndID);
        }

        public override List<string> GetDependencies(object obj)
        {
            StopSFXCutsceneAction sfxa = (StopSFXCutsceneAction)obj;
            List<string> rtn = base.GetDependencies(obj);

            rtn.Add(typeof(StopSFXCutsceneActionReadWriter).AssemblyQualifiedName);

            return rtn;
        }



    }
}
