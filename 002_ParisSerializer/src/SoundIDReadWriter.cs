/*
 * Connects SoundID to the binary content system. CollectionIDStringIndexedReadWriter does all the
 * stored work, because Read and Write add nothing after calling the base. Read only supplies a new
 * SoundID when obj is null, and GetDependencies appends this read-writer's name.
 */
namespace ParisSerializer
{
    using Paris.Engine;
    using Paris.Engine.Audio;
    using Paris.Engine.BinaryContent;
    using System.Collections.Generic;
    using System.IO;

    public class SoundIDReadWriter : CollectionIDStringIndexedReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.Audio.SoundID).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return -1394866678;
            }
        }

        public override void Read(BinaryReader reader, ref object obj) 
        {
            if (obj == null)
            {
                // This gives the base Read a SoundID to fill when the caller passes no instance.
                obj = new Paris.Engine.Audio.SoundID();
            }
            base.Read(reader, ref obj);
            Paris.Engine.Audio.SoundID data_obj = (Paris.Engine.Audio.SoundID)obj;
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, (object)obj, writeType);
            Paris.Engine.Audio.SoundID data_obj = (Paris.Engine.Audio.SoundID)obj;
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Engine.Audio.SoundID data_obj = (Paris.Engine.Audio.SoundID)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(SoundIDReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
