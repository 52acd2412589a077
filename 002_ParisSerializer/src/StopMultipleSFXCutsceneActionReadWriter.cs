/*
 * Handles a StopMultipleSFXCutsceneAction. After the base-class data it stores the Immediate flag,
 * an Int32 count, and then one content-manager record per sound ID. Write takes the count from
 * SoundIDs.Count and saves each entry in list order. Read loops that many times, casting each
 * record to SoundID and appending it to SoundIDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Paris.Engine.BinaryContent;
using Paris.Engine.Localisation;
using Paris.Engine.Cutscenes;
using Paris.Engine.Audio;

namespace ParisSerializer
{
    public class StopMultipleSFXCutsceneActionReadWriter : CutsceneActionReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(StopMultipleSFXCutsceneAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return -1310716622; }
        }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new StopMultipleSFXCutsceneAction();
            }
            base.Read(reader, ref obj);
            StopMultipleSFXCutsceneAction smsfx = (StopMultipleSFXCutsceneAction)obj;
            
            smsfx.Immediate = reader.ReadBoolean();
            // For example, two sounds give a one-byte flag, the Int32 2, then two records; a count
            // of zero or less leaves the loop body unrun.
            int length = reader.ReadInt32();
            for (int i = 0; i < length; ++i)
            {
                SoundID soundID = (SoundID)BinaryContentManager.Singleton.Read(reader);
                // Entries are appended rather than assigned, so an instance passed in with sounds
                // already in SoundIDs keeps them, and the stream's entries follow.
                smsfx.SoundIDs.Add(soundID);
            }
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            StopMultipleSFXCutsceneAction smsfx = (StopMultipleSFXCutsceneAction)obj;

            writer.Write(smsfx.Immediate);
            // The count must precede the records, because Read needs it to know how many records
            // to pull from the stream.
            writer.Write(smsfx.SoundIDs.Count);
            for (int i = 0; i < smsfx.SoundIDs.Count; ++i)
            {
                BinaryContentManager.Singleton.Save(writer, smsfx.SoundIDs[i]);
            }
        }

        public override List<string> GetDependencies(object obj)
        {
            StopMultipleSFXCutsceneAction smsfx = (StopMultipleSFXCutsceneAction)obj;
            List<string> rtn = base.GetDependencies(obj);

            rtn.Add(typeof(StopMultipleSFXCutsceneActionReadWriter).AssemblyQualifiedName);

            return rtn;
        }



    }
}
