/*
 * Converts an AnimatedNinePatchControl to and from a binary stream, building on
 * MenuObjectReadWriter for the fields it inherits. Read and Write mirror each other. Each first
 * hands off to the base class, then handles this control's own fields in one fixed order: the
 * animation set path, nine animation IDs, four margins, the size rectangle and the stretch flag. A
 * field added to one method must go in at the same position in the other, or every later value is
 * read from the wrong bytes. GetDependencies adds this reader-writer's own name to the base list.
 */
using System.Collections.Generic;
using Paris.Engine;
using Paris.Engine.BinaryContent;
using Paris.Engine.Menu.Control;

namespace ParisSerializer {
    public class AnimatedNinePatchControlReadWriter : MenuObjectReadWriter {
        /// <summary>
        /// Gives the assembly-qualified name of the control type whose instances this reader-writer
        /// handles.
        /// </summary>
        public override string LinkedClass() {
            return typeof(Paris.Engine.Menu.Control.AnimatedNinePatchControl).AssemblyQualifiedName;
        }
        public override int VERSION {
            get {
                return -485638916;
            }
        }
        /// <summary>
        /// If obj is null, a new control is created. Otherwise the caller's instance is filled in
        /// place, and the cast below throws InvalidCastException if it is not an
        /// AnimatedNinePatchControl.
        /// </summary>
        public override void Read(System.IO.BinaryReader reader, ref object obj) {
            if (obj == null) {
                obj = new Paris.Engine.Menu.Control.AnimatedNinePatchControl();
            }
            // The inherited fields sit first in the stream, so the base class must use up its
            // bytes before this class reads its own.
            base.Read(reader, ref obj);
            Paris.Engine.Menu.Control.AnimatedNinePatchControl realObj = (Paris.Engine.Menu.Control.AnimatedNinePatchControl)obj;
            realObj.AnimationSetPath = reader.ReadString();
            // The nine animation IDs go through BinaryContentManager, not the raw reader, in
            // bottom, middle, top row order. Each cast fails if the stored value is of another
            // type.
            realObj.AnimBottomCenter = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader);
            realObj.AnimBottomLeft = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader);
            realObj.AnimBottomRight = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader);
            realObj.AnimMidCenter = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader);
            realObj.AnimMiddleLeft = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader);
            realObj.AnimMidRight = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader);
            realObj.AnimTopCenter = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader);
            realObj.AnimTopLeft = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader);
            realObj.AnimTopRight = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader);
            // The margins are unsigned 32-bit values, read bottom, left, right, top. After them,
            // Size comes as four Int32 values (x, y, width, height), which is 16 bytes, and then
            // the flag as one byte.
            realObj.MarginBottom = reader.ReadUInt32();
            realObj.MarginLeft = reader.ReadUInt32();
            realObj.MarginRight = reader.ReadUInt32();
            realObj.MarginTop = reader.ReadUInt32();
            { int x = reader.ReadInt32(); int y = reader.ReadInt32(); int width = reader.ReadInt32(); int height = reader.ReadInt32(); realObj.Size = new Microsoft.Xna.Framework.Rectangle(x, y, width, height); }
            realObj.StretchMiddle = reader.ReadBoolean();
        }
        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType) {
            base.Write(writer, obj, writeType);
            Paris.Engine.Menu.Control.AnimatedNinePatchControl realObj = (Paris.Engine.Menu.Control.AnimatedNinePatchControl)obj;
            // A null path is written as an empty string, so after a round trip the property reads
            // back as "" and not null.
            writer.Write(realObj.AnimationSetPath==null? "": realObj.AnimationSetPath);
            BinaryContentManager.Singleton.Save(writer, realObj.AnimBottomCenter, null);
            BinaryContentManager.Singleton.Save(writer, realObj.AnimBottomLeft, null);
            BinaryContentManager.Singleton.Save(writer, realObj.AnimBottomRight, null);
            BinaryContentManager.Singleton.Save(writer, realObj.AnimMidCenter, null);
            BinaryContentManager.Singleton.Save(writer, realObj.AnimMiddleLeft, null);
            BinaryContentManager.Singleton.Save(writer, realObj.AnimMidRight, null);
            BinaryContentManager.Singleton.Save(writer, realObj.AnimTopCenter, null);
            BinaryContentManager.Singleton.Save(writer, realObj.AnimTopLeft, null);
            BinaryContentManager.Singleton.Save(writer, realObj.AnimTopRight, null);
            // The margins are written in the same order Read expects, then the size rectangle and
            // the stretch flag.
            writer.Write(realObj.MarginBottom);
            writer.Write(realObj.MarginLeft);
            writer.Write(realObj.MarginRight);
            writer.Write(realObj.MarginTop);
            { writer.Write(realObj.Size.X); writer.Write(realObj.Size.Y); writer.Write(realObj.Size.Width); writer.Write(realObj.Size.Height); }
            writer.Write(realObj.StretchMiddle);
        }
        public override List<string> GetDependencies(object obj) {
            Paris.Engine.Menu.Control.AnimatedNinePatchControl realObj = (Paris.Engine.Menu.Control.AnimatedNinePatchControl)obj;
            // The base dependencies come first, with this class's name added to the end.
            List<string> ret = base.GetDependencies(obj);
            ret.Add(typeof(AnimatedNinePatchControlReadWriter).AssemblyQualifiedName);
            return ret;
        }
    }
}
