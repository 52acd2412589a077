/*
 * Connects CameraBlockSequencer to the binary content system. The layout is exactly what
 * GameObject2dReadWriter writes, since Read and Write add no fields after calling the base. Read
 * creates the object when obj is null, and GetDependencies adds this read-writer's type name to
 * the base list.
 */
namespace ParisSerializer
{
    using Paris.Game.Triggers;
    using System.Collections.Generic;
    using System.IO;

    public class CameraBlockSequencerReadWriter : GameObject2dReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.Triggers.CameraBlockSequencer).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return -59620389;
            }
        }

        public override void Read(BinaryReader reader, ref object obj) 
        {
            if (obj == null)
            {
                // Creating the instance here means the base Read always gets a
                // CameraBlockSequencer to fill, never null.
                obj = new Paris.Game.Triggers.CameraBlockSequencer();
            }
            base.Read(reader, ref obj);
            Paris.Game.Triggers.CameraBlockSequencer data_obj = (Paris.Game.Triggers.CameraBlockSequencer)obj;
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, (object)obj, writeType);
            Paris.Game.Triggers.CameraBlockSequencer data_obj = (Paris.Game.Triggers.CameraBlockSequencer)obj;
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Game.Triggers.CameraBlockSequencer data_obj = (Paris.Game.Triggers.CameraBlockSequencer)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(CameraBlockSequencerReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
