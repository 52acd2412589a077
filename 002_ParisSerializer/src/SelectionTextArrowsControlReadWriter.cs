/*
 * Serializes SelectionTextArrowsControl on top of MenuTextControlReadWriter. After the inherited
 * text-control fields, it stores the arrow data: two pairs of animation ID and offset, then the
 * animation path and an orientation flag. Read and Write keep the same order, because the stream
 * has no field markers.
 */
using System.Collections.Generic;
using Paris.Engine;
using Paris.Engine.BinaryContent;
using Paris.Engine.Menu.Control;

namespace ParisSerializer {
    public class SelectionTextArrowsControlReadWriter : MenuTextControlReadWriter {
        public override string LinkedClass() {
            return typeof(Paris.Engine.Menu.Control.SelectionTextArrowsControl).AssemblyQualifiedName;
        }
        public override int VERSION {
            get {
                return -780498065;
            }
        }
        /// <summary>
        /// If obj is null, a new control is created. Otherwise the given instance is filled in
        /// place and must be a SelectionTextArrowsControl.
        /// </summary>
        public override void Read(System.IO.BinaryReader reader, ref object obj) {
            if (obj == null) {
                obj = new Paris.Engine.Menu.Control.SelectionTextArrowsControl();
            }
            base.Read(reader, ref obj);
            Paris.Engine.Menu.Control.SelectionTextArrowsControl realObj = (Paris.Engine.Menu.Control.SelectionTextArrowsControl)obj;
            // Each arrow's animation ID is read through BinaryContentManager and followed by its
            // offset as two floats.
            realObj.ArrowLeftUpAnim = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader);
            { float x = reader.ReadSingle(); float y = reader.ReadSingle(); realObj.ArrowLeftUpOffset = new Microsoft.Xna.Framework.Vector2(x, y); }
            realObj.ArrowRightDownAnim = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader);
            { float x = reader.ReadSingle(); float y = reader.ReadSingle(); realObj.ArrowRightDownOffset = new Microsoft.Xna.Framework.Vector2(x, y); }
            // The path and the flag come after both arrow pairs. The path is a length-prefixed
            // string, and the flag is one byte.
            realObj.ArrowsAnimPath = reader.ReadString();
            realObj.IsHorizontal = reader.ReadBoolean();
        }
        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType) {
            base.Write(writer, obj, writeType);
            Paris.Engine.Menu.Control.SelectionTextArrowsControl realObj = (Paris.Engine.Menu.Control.SelectionTextArrowsControl)obj;
            // The left/up arrow is written before the right/down one, matching Read.
            BinaryContentManager.Singleton.Save(writer, realObj.ArrowLeftUpAnim, null);
            { writer.Write(realObj.ArrowLeftUpOffset.X); writer.Write(realObj.ArrowLeftUpOffset.Y); }
            BinaryContentManager.Singleton.Save(writer, realObj.ArrowRightDownAnim, null);
            { writer.Write(realObj.ArrowRightDownOffset.X); writer.Write(realObj.ArrowRightDownOffset.Y); }
            // A null path is written as "", so it comes back as an empty string.
            writer.Write(realObj.ArrowsAnimPath==null? "": realObj.ArrowsAnimPath);
            writer.Write(realObj.IsHorizontal);
        }
        public override List<string> GetDependencies(object obj) {
            Paris.Engine.Menu.Control.SelectionTextArrowsControl realObj = (Paris.Engine.Menu.Control.SelectionTextArrowsControl)obj;
            List<string> ret = base.GetDependencies(obj);
            // This reader-writer's name is appended to the base list.
            ret.Add(typeof(SelectionTextArrowsControlReadWriter).AssemblyQualifiedName);
            return ret;
        }
    }
}
