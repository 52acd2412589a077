/*
 * Serializes SubMenuControl by writing its inherited fields through MenuObjectReadWriter and then
 * one string, the menu path. Read takes them back in the same order.
 */
using System.Collections.Generic;
using Paris.Engine.Menu;
using Paris.Engine;
using Paris.Engine.BinaryContent;
using Paris.Engine.Menu.Control;

namespace ParisSerializer {
    public class SubMenuControlReadWriter : MenuObjectReadWriter {
        public override string LinkedClass() {
            return typeof(Paris.Engine.Menu.Control.SubMenuControl).AssemblyQualifiedName;
        }
        public override int VERSION {
            get {
                return -947679920;
            }
        }
        /// <summary>
        /// If obj is null, a new SubMenuControl is created. Otherwise the given instance is filled
        /// in place.
        /// </summary>
        public override void Read(System.IO.BinaryReader reader, ref object obj) {
            if (obj == null) {
                obj = new Paris.Engine.Menu.Control.SubMenuControl();
            }
            base.Read(reader, ref obj);
            Paris.Engine.Menu.Control.SubMenuControl realObj = (Paris.Engine.Menu.Control.SubMenuControl)obj;
            // A length-prefixed string that follows the base fields directly.
            realObj.MenuPath = reader.ReadString();
        }
        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType) {
            base.Write(writer, obj, writeType);
            Paris.Engine.Menu.Control.SubMenuControl realObj = (Paris.Engine.Menu.Control.SubMenuControl)obj;
            // Null is written as "", so a control saved with no path reads back with an empty
            // path.
            writer.Write(realObj.MenuPath==null? "": realObj.MenuPath);
        }
        public override List<string> GetDependencies(object obj) {
            Paris.Engine.Menu.Control.SubMenuControl realObj = (Paris.Engine.Menu.Control.SubMenuControl)obj;
            List<string> ret = base.GetDependencies(obj);
            // The base dependencies plus this reader-writer's name.
            ret.Add(typeof(SubMenuControlReadWriter).AssemblyQualifiedName);
            return ret;
        }
    }
}
