/*
 * Serializes a WaypointInfo as three floats (Position X, Position Y and Tolerance) after whatever
 * BinaryReadWriter writes. Instances appear as the list items that WaypointContainerReadWriter
 * reads and writes.
 */
namespace ParisSerializer
{
    using Microsoft.Xna.Framework;
    using Paris.Engine;
    using Paris.Engine.BinaryContent;
    using Paris.Engine.Gameplay;
    using System.Collections.Generic;
    using System.IO;

    public class WaypointInfoReadWriter: BinaryReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(WaypointInfo).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return -1226688430;
            }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
                obj = new WaypointInfo();

            base.Read(reader, ref obj);
            WaypointInfo waypointInfo = (WaypointInfo)obj;
            // Position X, then Position Y, then Tolerance take 12 bytes in all after the base
            // data, in the same order Write produces them.
            float x = reader.ReadSingle();
            float y = reader.ReadSingle();
            waypointInfo.Position = new Vector2(x, y);
            waypointInfo.Tolerance = reader.ReadSingle();
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            WaypointInfo waypointInfo = (WaypointInfo)obj;
            writer.Write(waypointInfo.Position.X);
            writer.Write(waypointInfo.Position.Y);
            writer.Write(waypointInfo.Tolerance);
        }

        public override List<string> GetDependencies(object obj)
        {
            WaypointInfo waypointInfo = (WaypointInfo)obj;
            // Adds this reader's own type name on top of the list returned by the base.
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(WaypointInfoReadWriter).AssemblyQualifiedName);
            return dependencies;
        }

       
    }

}
