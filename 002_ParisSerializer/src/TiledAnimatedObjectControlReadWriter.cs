/*
 * Serializes TiledAnimatedObjectControl by first hand-off to AnimatedObjectControlReadWriter, then
 * adding three Vector2 values: Repeat, ScrollSpeed and TileOffset. Each is stored as two 32-bit
 * floats, X then Y, so this class adds 24 bytes after the base block. Read and Write use the same
 * order.
 */
using System.Collections.Generic;
using Paris.Engine;
using Paris.Engine.BinaryContent;
using Paris.Engine.Menu.Control;

namespace ParisSerializer {
    public class TiledAnimatedObjectControlReadWriter : AnimatedObjectControlReadWriter {
        public override string LinkedClass() {
            return typeof(Paris.Engine.Menu.Control.TiledAnimatedObjectControl).AssemblyQualifiedName;
        }
        public override int VERSION {
            get {
                return 1121876585;
            }
        }
        /// <summary>
        /// If obj is null, a new TiledAnimatedObjectControl is created. Otherwise the supplied
        /// object is filled in place and must be of this type.
        /// </summary>
        public override void Read(System.IO.BinaryReader reader, ref object obj) {
            if (obj == null) {
                obj = new Paris.Engine.Menu.Control.TiledAnimatedObjectControl();
            }
            // The animated-object fields come first in the stream, so the base has to read them
            // before the three vectors.
            base.Read(reader, ref obj);
            Paris.Engine.Menu.Control.TiledAnimatedObjectControl realObj = (Paris.Engine.Menu.Control.TiledAnimatedObjectControl)obj;
            { float x = reader.ReadSingle(); float y = reader.ReadSingle(); realObj.Repeat = new Microsoft.Xna.Framework.Vector2(x, y); }
            { float x = reader.ReadSingle(); float y = reader.ReadSingle(); realObj.ScrollSpeed = new Microsoft.Xna.Framework.Vector2(x, y); }
            { float x = reader.ReadSingle(); float y = reader.ReadSingle(); realObj.TileOffset = new Microsoft.Xna.Framework.Vector2(x, y); }
        }
        /// <summary>
        /// The base fields are written first, then Repeat, ScrollSpeed and TileOffset at 8 bytes
        /// each.
        /// </summary>
        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType) {
            base.Write(writer, obj, writeType);
            Paris.Engine.Menu.Control.TiledAnimatedObjectControl realObj = (Paris.Engine.Menu.Control.TiledAnimatedObjectControl)obj;
            { writer.Write(realObj.Repeat.X); writer.Write(realObj.Repeat.Y); }
            { writer.Write(realObj.ScrollSpeed.X); writer.Write(realObj.ScrollSpeed.Y); }
            { writer.Write(realObj.TileOffset.X); writer.Write(realObj.TileOffset.Y); }
        }
        public override List<string> GetDependencies(object obj) {
            Paris.Engine.Menu.Control.TiledAnimatedObjectControl realObj = (Paris.Engine.Menu.Control.TiledAnimatedObjectControl)obj;
            // The list starts with the base dependencies and adds this reader-writer's name.
            List<string> ret = base.GetDependencies(obj);
            ret.Add(typeof(TiledAnimatedObjectControlReadWriter).AssemblyQualifiedName);
            return ret;
        }
    }
}
