/*
 * Connects DLCId to the binary content system. CollectionIDStringIndexedReadWriter does all the
 * stored work, because Read and Write add nothing after calling the base. Read only supplies a new
 * DLCId when obj is null, and GetDependencies appends this read-writer's name.
 */
namespace ParisSerializer
{
    using Paris.Engine;
    using Paris.Engine.BinaryContent;
    using Paris.Game;
    using Paris.Game.Data;
    using Paris.Game.DLC;
    using System.Collections.Generic;
    using System.IO;

    public class DLCIdReadWriter : CollectionIDStringIndexedReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.DLC.DLCId).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return 833814865;
            }
        }

        public override void Read(BinaryReader reader, ref object obj) 
        {
            if (obj == null)
            {
                // This gives the base Read a DLCId to fill when the caller passes no instance.
                obj = new Paris.Game.DLC.DLCId();
            }
            base.Read(reader, ref obj);
            Paris.Game.DLC.DLCId data_obj = (Paris.Game.DLC.DLCId)obj;
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, (object)obj, writeType);
            Paris.Game.DLC.DLCId data_obj = (Paris.Game.DLC.DLCId)obj;
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Game.DLC.DLCId data_obj = (Paris.Game.DLC.DLCId)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(DLCIdReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
