/*
 * Serializes a Trigger3D. After the GameObject2d base data it stores a visibility flag, a
 * count-prefixed list of target handles, a trigger-once flag, the zone rectangle and a depth
 * range. Each target is a nested record written by BinaryContentManager.Singleton, so the Int32
 * count is the only way Read knows how many records to consume before TriggerOnce.
 */
namespace ParisSerializer
{
    using Paris.Engine;
    using Paris.Engine.BinaryContent;
    using Paris.Engine.GameObject;
    using Paris.Engine.Gameplay;
    using Paris.Engine.Types;
    using System.Collections.Generic;
    using System.IO;

    public class Trigger3DReadWriter: GameObject2dReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Trigger3D).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return 1250818433;
            }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
                obj = new Trigger3D();

            base.Read(reader, ref obj);
            Trigger3D trigger3D = (Trigger3D)obj;
            trigger3D.OnlyTriggerWhenVisibleOnScreen = reader.ReadBoolean();
            // The count is read first and drives the loop; a count of 0 reads no handles and moves
            // straight on to TriggerOnce.
            int targetCount = reader.ReadInt32();
            for (int item = 0; item < targetCount; item++)
            {
                GameObjectHandle gameObjectHandle = (GameObjectHandle)BinaryContentManager.Singleton.Read(reader);
                // Handles are appended to whatever Targets already holds, in stream order, so the
                // order of the list survives a round trip.
                trigger3D.Targets.Add(gameObjectHandle);
            }
            trigger3D.TriggerOnce = reader.ReadBoolean();
            // The zone is four Int32 values in X, Y, Width, Height order. For example, 10, 20,
            // 100, 50 gives a rectangle from (10,20) to (110,70).
            int x = reader.ReadInt32();
            int y = reader.ReadInt32();
            int width = reader.ReadInt32();
            int height = reader.ReadInt32();
            trigger3D.TriggerZone = new Microsoft.Xna.Framework.Rectangle(x, y, width, height);
            // TriggerZoneDepth is stored as Min then Max floats and rebuilt with the same argument
            // order.
            float min = reader.ReadSingle();
            float max = reader.ReadSingle();
            trigger3D.TriggerZoneDepth = new Range(min, max);
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            Trigger3D trigger3D = (Trigger3D)obj;
            writer.Write(trigger3D.OnlyTriggerWhenVisibleOnScreen);
            writer.Write(trigger3D.Targets.Count);
            for (int item = 0; item < trigger3D.Targets.Count; item++)
            {
                BinaryContentManager.Singleton.Save(writer, trigger3D.Targets[item], null);
            }
            
            writer.Write(trigger3D.TriggerOnce);
            writer.Write(trigger3D.TriggerZone.X);
            writer.Write(trigger3D.TriggerZone.Y);
            writer.Write(trigger3D.TriggerZone.Width);
            writer.Write(trigger3D.TriggerZone.Height);
            writer.Write(trigger3D.TriggerZoneDepth.Min);
            writer.Write(trigger3D.TriggerZoneDepth.Max);
        }

        public override List<string> GetDependencies(object obj)
        {
            Trigger3D trigger3D = (Trigger3D)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(Trigger3DReadWriter).AssemblyQualifiedName);
            return dependencies;
        }

       
    }

}
