/*
 * Serializes a DebugMultiplayerMenu by letting GameMenuReadWriter handle the inherited menu
 * fields. It then appends two plain Int32 font values, in the same order in both Read and Write.
 */
using System.Collections.Generic;
using Paris.Engine.Menu;
using Paris.Engine;
using Paris.Engine.BinaryContent;
using Paris.Engine.Menu.Control;

namespace ParisSerializer {
    public class DebugMultiplayerMenuReadWriter : GameMenuReadWriter {
        public override string LinkedClass() {
            return typeof(Paris.Engine.Menu.DebugMultiplayerMenu).AssemblyQualifiedName;
        }
        public override int VERSION {
            get {
                return -1427249649;
            }
        }
        /// <summary>
        /// If obj is null, a new menu is created. Otherwise the supplied object is filled in place
        /// and must be a DebugMultiplayerMenu.
        /// </summary>
        public override void Read(System.IO.BinaryReader reader, ref object obj) {
            if (obj == null) {
                obj = new Paris.Engine.Menu.DebugMultiplayerMenu();
            }
            base.Read(reader, ref obj);
            Paris.Engine.Menu.DebugMultiplayerMenu realObj = (Paris.Engine.Menu.DebugMultiplayerMenu)obj;
            // HeadingFont comes before MainFont, and both are raw integers, not manager-stored
            // IDs.
            realObj.HeadingFont = reader.ReadInt32();
            realObj.MainFont = reader.ReadInt32();
        }
        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType) {
            base.Write(writer, obj, writeType);
            Paris.Engine.Menu.DebugMultiplayerMenu realObj = (Paris.Engine.Menu.DebugMultiplayerMenu)obj;
            writer.Write(realObj.HeadingFont);
            writer.Write(realObj.MainFont);
        }
        /// <summary>
        /// This reader-writer's name is appended to whatever GameMenuReadWriter reports.
        /// </summary>
        public override List<string> GetDependencies(object obj) {
            Paris.Engine.Menu.DebugMultiplayerMenu realObj = (Paris.Engine.Menu.DebugMultiplayerMenu)obj;
            List<string> ret = base.GetDependencies(obj);
            ret.Add(typeof(DebugMultiplayerMenuReadWriter).AssemblyQualifiedName);
            return ret;
        }
    }
}
