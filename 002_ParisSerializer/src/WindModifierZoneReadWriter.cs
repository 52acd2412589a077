/*
 * Serializes a WindModifierZone after the ModifierZone fields, so the target and the zone
 * rectangle come first in the stream. It adds one Vector3, WindSpeed, stored as three 32-bit
 * floats in X, Y, Z order. GetDependencies adds this read-writer's type name.
 */
namespace ParisSerializer
{
    using Paris.Game;
    using System.Collections.Generic;
    using System.IO;
    using Microsoft.Xna.Framework;

    public class WindModifierZoneReadWriter : ModifierZoneReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.WindModifierZone).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return -2074422000;
            }
        }

        public override void Read(BinaryReader reader, ref object obj) 
        {
            if (obj == null)
            {
                obj = new Paris.Game.WindModifierZone();
            }
            // The base Read handles the ModifierZone fields and, through its own base, the
            // GameObject2d fields, before the wind vector is read.
            base.Read(reader, ref obj);
            Paris.Game.WindModifierZone data_obj = (Paris.Game.WindModifierZone)obj;
            {
                // Components are read in X, Y, Z order; for example, stored floats 1.5, 0, 0 give
                // Vector3(1.5, 0, 0).
                float x = reader.ReadSingle();float y = reader.ReadSingle();float z = reader.ReadSingle();
                data_obj.WindSpeed = new Vector3(x,y,z);
            }
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, (object)obj, writeType);
            Paris.Game.WindModifierZone data_obj = (Paris.Game.WindModifierZone)obj;
            writer.Write(data_obj.WindSpeed.X);
            writer.Write(data_obj.WindSpeed.Y);
            writer.Write(data_obj.WindSpeed.Z);
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Game.WindModifierZone data_obj = (Paris.Game.WindModifierZone)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(WindModifierZoneReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
