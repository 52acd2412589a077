/*
 * Serializes a SoundTrigger as the TriggerReadWriter data, followed by the sound to play and a
 * TriggeredBy string. The sound is a nested record handled by BinaryContentManager.Singleton,
 * while TriggeredBy is written inline. The nested record must therefore be fully consumed before
 * the string is read.
 */
namespace ParisSerializer
{
    using Paris.Engine;
    using Paris.Engine.BinaryContent;
    using Paris.Engine.Gameplay;
    using System.Collections.Generic;
    using System.IO;

    public class SoundTriggerReadWriter: TriggerReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(SoundTrigger).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return -1443819015;
            }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
                obj = new SoundTrigger();

            base.Read(reader, ref obj);
            SoundTrigger soundTrigger = (SoundTrigger)obj;
            // Reading PlaySound first matches Write; swapping these two lines would read the sound
            // record's bytes as a string.
            soundTrigger.PlaySound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
            soundTrigger.TriggeredBy = reader.ReadString();
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            SoundTrigger soundTrigger = (SoundTrigger)obj;
            BinaryContentManager.Singleton.Save(writer, soundTrigger.PlaySound, null);
            // A null TriggeredBy is stored as an empty string and comes back as "".
            writer.Write((soundTrigger.TriggeredBy == null)?string.Empty:soundTrigger.TriggeredBy);
        }

        public override List<string> GetDependencies(object obj)
        {
            SoundTrigger soundTrigger = (SoundTrigger)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(SoundTriggerReadWriter).AssemblyQualifiedName);
            return dependencies;
        }

       
    }

}
