/*
 * Serializes a PlayMusicCutsceneAction. After the base-class data it writes the Loop flag as one
 * byte and hands the Music value to the shared BinaryContentManager. The manager writes that value
 * in its own record format and reads it back later. Read casts whatever object the manager returns
 * to MusicID.
 */
using System.Collections.Generic;
using Paris.Engine.BinaryContent;
using Paris.Engine.Localisation;
using Paris.Engine.Cutscenes;
using Paris.Engine.Audio;

namespace ParisSerializer
{
    public class PlayMusicCutsceneActionReadWriter : CutsceneActionReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(PlayMusicCutsceneAction).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return -1381761438; }
        }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new PlayMusicCutsceneAction();
            }
            base.Read(reader, ref obj);
            PlayMusicCutsceneAction pmcsa = (PlayMusicCutsceneAction)obj;

            pmcsa.Loop = reader.ReadBoolean();
            // The manager reads a whole content record from the current position, so it must come
            // after the Loop byte just as Write emitted them; a record of another type makes this
            // cast throw InvalidCastException.
            pmcsa.Music = (MusicID)BinaryContentManager.Singleton.Read(reader);
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            PlayMusicCutsceneAction pmcsa = (PlayMusicCutsceneAction)obj;

            writer.Write(pmcsa.Loop);
            BinaryContentManager.Singleton.Save(writer, pmcsa.Music);
        }

        public override List<string> GetDependencies(object obj)
        {
            PlayMusicCutsceneAction pmcsa = (PlayMusicCutsceneAction)obj;
            List<string> rtn = base.GetDependencies(obj);

            rtn.Add(typeof(PlayMusicCutsceneActionReadWriter).AssemblyQualifiedName);

            return rtn;
        }



    }
}
