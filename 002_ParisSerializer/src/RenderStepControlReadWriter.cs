/*
 * Registers Paris.Engine.Menu.RenderStepControl with the serializer. This control adds no fields
 * of its own, so Read and Write only hand off to MenuObjectReadWriter.
 */
using System.Collections.Generic;
using Paris.Engine;
using Paris.Engine.BinaryContent;
using Paris.Engine.Menu.Control;

namespace ParisSerializer {
    public class RenderStepControlReadWriter : MenuObjectReadWriter {
        public override string LinkedClass() {
            return typeof(Paris.Engine.Menu.RenderStepControl).AssemblyQualifiedName;
        }
        public override int VERSION {
            get {
                return 989990059;
            }
        }
        /// <summary>
        /// If obj is null, a new RenderStepControl is created before the base class fills the
        /// inherited fields.
        /// </summary>
        public override void Read(System.IO.BinaryReader reader, ref object obj) {
            if (obj == null) {
                obj = new Paris.Engine.Menu.RenderStepControl();
            }
            base.Read(reader, ref obj);
            Paris.Engine.Menu.RenderStepControl realObj = (Paris.Engine.Menu.RenderStepControl)obj;
        }
        /// <summary>
        /// Writing stops after the base fields, so Read has nothing more to consume.
        /// </summary>
        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType) {
            base.Write(writer, obj, writeType);
            Paris.Engine.Menu.RenderStepControl realObj = (Paris.Engine.Menu.RenderStepControl)obj;
        }
        public override List<string> GetDependencies(object obj) {
            Paris.Engine.Menu.RenderStepControl realObj = (Paris.Engine.Menu.RenderStepControl)obj;
            // The base dependencies plus this reader-writer's name.
            List<string> ret = base.GetDependencies(obj);
            ret.Add(typeof(RenderStepControlReadWriter).AssemblyQualifiedName);
            return ret;
        }
    }
}
