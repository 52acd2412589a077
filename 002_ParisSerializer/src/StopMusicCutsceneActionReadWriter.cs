/*
 * Serializes a StopMusicCutsceneAction as the base-class data plus one float, Duration. Read
 * creates the action only when given null, lets the base class read its share of the stream first,
 * and then reads the four duration bytes. Write emits the data in the same order.
 */
using System.Collections.Generic;
using Paris.Engine.BinaryContent;
using Paris.Engine.Localisation;
using Paris.Engine.Cutscenes;
using Paris.Engine.Audio;

namespace ParisSerializer
{
    public class StopMusicCutsceneActionReadWriter : CutsceneActionReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(StopMusicCutsceneAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return -1804057409; }
        }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new StopMusicCutsceneAction();
            }
            base.Read(reader, ref obj);
            StopMusicCutsceneAction smcsa = (StopMusicCutsceneAction)obj;
            
            // The float is taken as stored, with no range check, so a zero or negative duration
            // round-trips unchanged.
            smcsa.Duration = reader.ReadSingle();
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            StopMusicCutsceneAction smcsa = (StopMusicCutsceneAction)obj;

            writer.Write(smcsa.Duration);
        }

        public override List<string> GetDependencies(object obj)
        {
            StopMusicCutsceneAction smcsa = (StopMusicCutsceneAction)obj;
            List<string> rtn = base.GetDependencies(obj);

            rtn.Add(typeof(StopMusicCutsceneActionReadWriter).AssemblyQualifiedName);

            return rtn;
        }



    }
}
