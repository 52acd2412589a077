/*
 * Connects AudioParameterID to the binary content system. The stored data comes entirely from
 * CollectionIDStringIndexedReadWriter, because Read and Write add nothing after their base calls.
 * Read only supplies a new instance when obj is null. GetDependencies appends this read-writer's
 * assembly-qualified name to the base list.
 */
namespace ParisSerializer
{
    using Paris.Engine;
    using Paris.Engine.Audio;
    using Paris.Engine.BinaryContent;
    using Paris.Engine.Scene;
    using System.Collections.Generic;
    using System.IO;

    public class AudioParameterIDReadWriter : CollectionIDStringIndexedReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.Audio.AudioParameterID).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return 389118750;
            }
        }

        public override void Read(BinaryReader reader, ref object obj) 
        {
            if (obj == null)
            {
                // Without this step the base Read would get null and have no AudioParameterID to
                // fill.
                obj = new Paris.Engine.Audio.AudioParameterID();
            }
            base.Read(reader, ref obj);
            Paris.Engine.Audio.AudioParameterID data_obj = (Paris.Engine.Audio.AudioParameterID)obj;
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, (object)obj, writeType);
            Paris.Engine.Audio.AudioParameterID data_obj = (Paris.Engine.Audio.AudioParameterID)obj;
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Engine.Audio.AudioParameterID data_obj = (Paris.Engine.Audio.AudioParameterID)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(AudioParameterIDReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
