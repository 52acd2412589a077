/*
 * Serializes a WaypointContainer as the GameObject2d base data, an AllowGoIndicator flag and a
 * count-prefixed list of WaypointInfo records. Each waypoint is saved through
 * BinaryContentManager.Singleton, so its bytes are whatever the manager writes for a WaypointInfo,
 * not something this class lays out.
 */
namespace ParisSerializer
{
    using Paris.Engine;
    using Paris.Engine.BinaryContent;
    using Paris.Engine.GameObject;
    using Paris.Engine.Gameplay;
    using System.Collections.Generic;
    using System.IO;

    public class WaypointContainerReadWriter: GameObject2dReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(WaypointContainer).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return -365150179;
            }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
                obj = new WaypointContainer();

            base.Read(reader, ref obj);
            WaypointContainer waypointContainer = (WaypointContainer)obj;
            waypointContainer.AllowGoIndicator = reader.ReadBoolean();
            // With three waypoints, the stream holds the Int32 value 3 followed by three nested
            // records, and the loop reads exactly that many.
            int waypointCount = reader.ReadInt32();
            for (int item = 0; item < waypointCount; item++)
            {
                WaypointInfo waypointInfo = (WaypointInfo)BinaryContentManager.Singleton.Read(reader);
                // Waypoints are appended in stream order, so their order is kept across a round
                // trip.
                waypointContainer.Waypoints.Add(waypointInfo);
            }
            
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            WaypointContainer waypointContainer = (WaypointContainer)obj;
            writer.Write(waypointContainer.AllowGoIndicator);
            // The count is written before the items so Read can bound its loop, and it comes from
            // the same list the loop then walks.
            writer.Write(waypointContainer.Waypoints.Count);
            for (int item = 0; item < waypointContainer.Waypoints.Count; item++)
            {
                BinaryContentManager.Singleton.Save(writer, waypointContainer.Waypoints[item], null);
            }
        
        }

        public override List<string> GetDependencies(object obj)
        {
            WaypointContainer waypointContainer = (WaypointContainer)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(WaypointContainerReadWriter).AssemblyQualifiedName);
            return dependencies;
        }

       
    }

}
