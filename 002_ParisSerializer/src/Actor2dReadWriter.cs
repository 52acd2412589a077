/*
 * Serializes an Actor2d to and from a binary stream by adding its own fields after the data
 * handled by AnimatedGameObjectReadWriter. Read and Write each call the base first, then handle
 * the collision box as four 32-bit integers, then the horizontal and vertical camera-bounds
 * offsets. Because nothing marks where one field ends, the two methods must keep exactly the same
 * field order. GetDependencies extends the base list with this read-writer's type name.
 */
namespace ParisSerializer
{
    using Paris.Engine;
    using Microsoft.Xna.Framework;
    using System.Collections.Generic;
    using System.IO;

    public class Actor2dReadWriter : AnimatedGameObjectReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.Actor2d).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return 112502225;
            }
        }

        public override void Read(BinaryReader reader, ref object obj) 
        {
            if (obj == null)
            {
                // Only a null obj gets a fresh Actor2d; a non-null obj passed in by the caller is
                // filled in place instead.
                obj = new Paris.Engine.Actor2d();
            }
            // The base reads its own fields first, so the stream position is already past them
            // when the collision box is read.
            base.Read(reader, ref obj);
            Paris.Engine.Actor2d data_obj = (Paris.Engine.Actor2d)obj;
            {
                // The order is X, Y, Width, Height, the same as Write; for example, stored values
                // 10, 20, 64, 32 rebuild Rectangle(10, 20, 64, 32).
                int x = reader.ReadInt32();
                int y = reader.ReadInt32();
                int width = reader.ReadInt32();
                int height = reader.ReadInt32();
                data_obj.CollisionBox = new Rectangle(x,y,width,height);
            }
            data_obj.CollisionCameraBoundsOffsetHorizontal = reader.ReadInt32();
            data_obj.CollisionCameraBoundsOffsetVertical = reader.ReadInt32();
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            // The base data has to go out first, so that Read, which also calls its base first,
            // finds the fields in the same order.
            base.Write(writer, (object)obj, writeType);
            Paris.Engine.Actor2d data_obj = (Paris.Engine.Actor2d)obj;
        writer.Write(data_obj.CollisionBox.X);
        writer.Write(data_obj.CollisionBox.Y);
        writer.Write(data_obj.CollisionBox.Width);
        writer.Write(data_obj.CollisionBox.Height);
        writer.Write(data_obj.CollisionCameraBoundsOffsetHorizontal);
        writer.Write(data_obj.CollisionCameraBoundsOffsetVertical);
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Engine.Actor2d data_obj = (Paris.Engine.Actor2d)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(Actor2dReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
