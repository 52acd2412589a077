/*
 * Stores a SpeedOnAxis as its base handler's data followed by three floats, and reads it back in
 * the same order, creating the object when the caller passes none. Read and Write must keep that
 * order.
 */
namespace ParisSerializer
{
    using Paris.Engine.BinaryContent;
    using Paris.Engine.Data;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Handles a motion along one axis: Acceleration, MaxSpeed and Speed, in that order.
    /// </summary>
    public class SpeedOnAxisReadWriter : BinaryReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(SpeedOnAxis).AssemblyQualifiedName;
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new SpeedOnAxis();
            }
            // The base data comes first here, as in Write; reordering either side would shift
            // every later value.
            base.Read(reader, ref obj);
            SpeedOnAxis data_obj = (SpeedOnAxis)obj;
            // Each value is a 4-byte single, so these three take 12 bytes after the base data.
            data_obj.Acceleration = reader.ReadSingle();
            data_obj.MaxSpeed = reader.ReadSingle();
            data_obj.Speed = reader.ReadSingle();
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            SpeedOnAxis data_obj = (SpeedOnAxis)obj;
            writer.Write(data_obj.Acceleration);
            writer.Write(data_obj.MaxSpeed);
            writer.Write(data_obj.Speed);
        }

        public override List<string> GetDependencies(object obj)
        {
            List<string> dependencies = base.GetDependencies(obj);
            // The base handler's dependencies come first, with this type appended after them.
            dependencies.Add(typeof(SpeedOnAxisReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
