/*
 * Serializes an EndBlockInfo, an element of a CameraBlockTrigger's end-of-block list, after
 * whatever the BinaryReadWriter base handles. Its fields are a group ID, passed through
 * BinaryContentManager, and a StartActive flag stored as one boolean. Read and Write handle them
 * in the same order, and GetDependencies adds this read-writer's name.
 */
namespace ParisSerializer
{
    using Paris.Engine.BinaryContent;
    using Paris.Engine.Scene;
    using Paris.Game.Triggers;
    using System.Collections.Generic;
    using System.IO;

    public class EndBlockInfoReadWriter : BinaryReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.Triggers.EndBlockInfo).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return -1396942800;
            }
        }

        public override void Read(BinaryReader reader, ref object obj) 
        {
            if (obj == null)
            {
                obj = new Paris.Game.Triggers.EndBlockInfo();
            }
            // The base is read first, the same as in Write, so the group ID starts right after the
            // base's data.
            base.Read(reader, ref obj);
            Paris.Game.Triggers.EndBlockInfo data_obj = (Paris.Game.Triggers.EndBlockInfo)obj;
            // The GroupID is a nested object read through the manager, and the cast fails if
            // something else was stored.
            data_obj.Group = (Paris.Engine.Scene.GroupID)BinaryContentManager.Singleton.Read(reader);
            data_obj.StartActive = reader.ReadBoolean();
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, (object)obj, writeType);
            Paris.Game.Triggers.EndBlockInfo data_obj = (Paris.Game.Triggers.EndBlockInfo)obj;
            
            // Saving through the manager lets GroupID's own read-writer decide its encoding; the
            // flag follows it.
            BinaryContentManager.Singleton.Save(writer, data_obj.Group, null);
            writer.Write(data_obj.StartActive);
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Game.Triggers.EndBlockInfo data_obj = (Paris.Game.Triggers.EndBlockInfo)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(EndBlockInfoReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
