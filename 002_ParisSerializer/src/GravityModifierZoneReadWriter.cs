/*
 * Serializes a GravityModifierZone after the ModifierZone fields, which in turn follow the
 * GameObject2d fields. It adds two Vector3 values, the acceleration-speed ratio and the max-speed
 * ratio, each stored as three 32-bit floats in X, Y, Z order. Read and Write keep that order, and
 * GetDependencies adds this read-writer's type name.
 */
namespace ParisSerializer
{
    using Paris.Game.Triggers;
    using System.Collections.Generic;
    using System.IO;
    using Microsoft.Xna.Framework;

    public class GravityModifierZoneReadWriter : ModifierZoneReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.Triggers.GravityModifierZone).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return -2059844353;
            }
        }

        public override void Read(BinaryReader reader, ref object obj) 
        {
            if (obj == null)
            {
                obj = new Paris.Game.Triggers.GravityModifierZone();
            }
            // The base reads the ModifierZone target and zone first, so the vectors start right
            // after them in the stream.
            base.Read(reader, ref obj);
            Paris.Game.Triggers.GravityModifierZone data_obj = (Paris.Game.Triggers.GravityModifierZone)obj;
            {
                // Each component takes four bytes; for example, stored floats 0, -2.5, 0 rebuild
                // Vector3(0, -2.5, 0).
                float x = reader.ReadSingle();float y = reader.ReadSingle();float z = reader.ReadSingle();
                data_obj.GravityRatioAccelerationSpeed = new Vector3(x,y,z);
            }
            {
                float x = reader.ReadSingle();float y = reader.ReadSingle();float z = reader.ReadSingle();
                data_obj.GravityRatioMaxSpeed = new Vector3(x,y,z);
            }
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, (object)obj, writeType);
            Paris.Game.Triggers.GravityModifierZone data_obj = (Paris.Game.Triggers.GravityModifierZone)obj;
            // The acceleration vector goes out before the max-speed vector, and Read relies on
            // that order.
            writer.Write(data_obj.GravityRatioAccelerationSpeed.X);
            writer.Write(data_obj.GravityRatioAccelerationSpeed.Y);
            writer.Write(data_obj.GravityRatioAccelerationSpeed.Z);
            writer.Write(data_obj.GravityRatioMaxSpeed.X);
            writer.Write(data_obj.GravityRatioMaxSpeed.Y);
            writer.Write(data_obj.GravityRatioMaxSpeed.Z);
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Game.Triggers.GravityModifierZone data_obj = (Paris.Game.Triggers.GravityModifierZone)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(GravityModifierZoneReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
