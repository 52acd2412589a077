/*
 * Serializes a WaveInfo, an element of a CameraBlockTrigger's wave list, after whatever the
 * BinaryReadWriter base handles. It stores the difficulty enum as an integer, the delay as a
 * float, the enemy threshold as an integer, the group ID through BinaryContentManager, and the
 * StartActive flag. Read and Write handle these five fields in the same order, and GetDependencies
 * also lists the WaveDifficulty enum type.
 */
namespace ParisSerializer
{
    using Paris.Engine.BinaryContent;
    using Paris.Engine.Scene;
    using Paris.Game.Triggers;
    using System.Collections.Generic;
    using System.IO;

    public class WaveInfoReadWriter : BinaryReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.Triggers.WaveInfo).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return 317219988;
            }
        }

        public override void Read(BinaryReader reader, ref object obj) 
        {
            if (obj == null)
            {
                obj = new Paris.Game.Triggers.WaveInfo();
            }
            base.Read(reader, ref obj);
            Paris.Game.Triggers.WaveInfo data_obj = (Paris.Game.Triggers.WaveInfo)obj;
            // The difficulty is rebuilt from its stored integer, so the numeric values of
            // WaveDifficulty decide what stored data means.
            data_obj.AvailableDifficulty = (Paris.Game.Triggers.WaveDifficulty)reader.ReadInt32();
            data_obj.DelayToNextWave = reader.ReadSingle();
            data_obj.EnemyThresholdToNextWave = reader.ReadInt32();
            // The group is a nested object read through the manager; it comes after the threshold
            // and before the flag, as in Write.
            data_obj.Group = (Paris.Engine.Scene.GroupID)BinaryContentManager.Singleton.Read(reader);
            data_obj.StartActive = reader.ReadBoolean();
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, (object)obj, writeType);
            Paris.Game.Triggers.WaveInfo data_obj = (Paris.Game.Triggers.WaveInfo)obj;
            
            writer.Write((int)data_obj.AvailableDifficulty);
            writer.Write(data_obj.DelayToNextWave);
            writer.Write(data_obj.EnemyThresholdToNextWave);
            BinaryContentManager.Singleton.Save(writer, data_obj.Group, null);
            writer.Write(data_obj.StartActive);
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Game.Triggers.WaveInfo data_obj = (Paris.Game.Triggers.WaveInfo)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(WaveInfoReadWriter).AssemblyQualifiedName);
            // WaveDifficulty is listed because its integer values are part of this layout.
            dependencies.Add(typeof(Paris.Game.Triggers.WaveDifficulty).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
