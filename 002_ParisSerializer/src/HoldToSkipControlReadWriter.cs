/*
 * Registers HoldToSkipControl with the serializer. The control has no fields of its own in the
 * stream, so Read and Write only hand off to MenuObjectReadWriter, and the data on disk is just
 * the base fields.
 */
using System.Collections.Generic;
using Paris.Engine.Menu;
using Paris.Engine;
using Paris.Engine.BinaryContent;
using Paris.Engine.Menu.Control;

namespace ParisSerializer {
    public class HoldToSkipControlReadWriter : MenuObjectReadWriter {
        public override string LinkedClass() {
            return typeof(Paris.Engine.Menu.Control.HoldToSkipControl).AssemblyQualifiedName;
        }
        public override int VERSION {
            get {
                return 603788874;
            }
        }
        /// <summary>
        /// If obj is null, a new HoldToSkipControl is created before the base class fills its
        /// inherited fields.
        /// </summary>
        public override void Read(System.IO.BinaryReader reader, ref object obj) {
            if (obj == null) {
                obj = new Paris.Engine.Menu.Control.HoldToSkipControl();
            }
            base.Read(reader, ref obj);
            Paris.Engine.Menu.Control.HoldToSkipControl realObj = (Paris.Engine.Menu.Control.HoldToSkipControl)obj;
        }
        /// <summary>
        /// Only the base fields are written. A new field here would need a matching read in Read.
        /// </summary>
        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType) {
            base.Write(writer, obj, writeType);
            Paris.Engine.Menu.Control.HoldToSkipControl realObj = (Paris.Engine.Menu.Control.HoldToSkipControl)obj;
        }
        public override List<string> GetDependencies(object obj) {
            Paris.Engine.Menu.Control.HoldToSkipControl realObj = (Paris.Engine.Menu.Control.HoldToSkipControl)obj;
            // The base list plus this reader-writer's name.
            List<string> ret = base.GetDependencies(obj);
            ret.Add(typeof(HoldToSkipControlReadWriter).AssemblyQualifiedName);
            return ret;
        }
    }
}
