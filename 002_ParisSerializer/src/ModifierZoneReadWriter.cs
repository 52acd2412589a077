/*
 * Serializes a ModifierZone after the GameObject2d fields handled by the base. It adds the Target
 * enum, stored as a 32-bit integer, and the Zone rectangle, stored as four integers in X, Y,
 * Width, Height order. Subclasses such as the gravity and wind zone read-writers call this Read
 * and Write first and then add their own vectors. GetDependencies also lists the ModifierTargets
 * enum type.
 */
namespace ParisSerializer
{
    using Paris.Engine;
    using Paris.Game;
    using System.Collections.Generic;
    using System.IO;
    using Microsoft.Xna.Framework;

    public class ModifierZoneReadWriter : GameObject2dReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.ModifierZone).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return -157106220;
            }
        }

        public override void Read(BinaryReader reader, ref object obj) 
        {
            if (obj == null)
            {
                obj = new Paris.Game.ModifierZone();
            }
            base.Read(reader, ref obj);
            Paris.Game.ModifierZone data_obj = (Paris.Game.ModifierZone)obj;
            
            // The enum is rebuilt from its stored integer, so Target must be read before the zone,
            // as written.
            data_obj.Target = (Paris.Game.ModifierZone.ModifierTargets)reader.ReadInt32();
            {
                // For example, stored values 0, 100, 640, 50 become Rectangle(0, 100, 640, 50).
                int x = reader.ReadInt32();
                int y = reader.ReadInt32();
                int width = reader.ReadInt32();
                int height = reader.ReadInt32();
                data_obj.Zone = new Rectangle(x,y,width,height);
            }
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, (object)obj, writeType);
            Paris.Game.ModifierZone data_obj = (Paris.Game.ModifierZone)obj;
        
        writer.Write((int)data_obj.Target);
        writer.Write(data_obj.Zone.X);
        writer.Write(data_obj.Zone.Y);
        writer.Write(data_obj.Zone.Width);
        writer.Write(data_obj.Zone.Height);
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Game.ModifierZone data_obj = (Paris.Game.ModifierZone)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(ModifierZoneReadWriter).AssemblyQualifiedName);
            // The ModifierTargets type is listed because its integer values are part of the stored
            // format.
            dependencies.Add(typeof(Paris.Game.ModifierZone.ModifierTargets).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
