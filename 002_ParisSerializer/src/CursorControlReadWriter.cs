/*
 * Reads and writes CursorControl objects by extending the ColoredBoxControlReadWriter layout with
 * two blink times and an offset. Both directions defer to the base first, so the cursor fields sit
 * after every field of the base chain, and Read and Write must list them in the same order.
 */
using System.Collections.Generic;
using System.IO;
using Paris;
using Paris.Engine.Menu.Control;
using Paris.Engine.Types;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Localisation;
using Paris.Engine.Input;
using static Paris.Engine.Graphics.Renderer;
using Paris.Engine.Menu;
using Paris.Engine.Graphics.Font;
using Paris.Engine.Audio;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
    public class CursorControlReadWriter : ColoredBoxControlReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(CursorControl).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return -712152643;
            }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            // A null target is replaced with a new CursorControl before the base read fills the
            // inherited fields.
            if (obj == null) { obj = new CursorControl(); }
            base.Read(reader, ref obj);
            CursorControl bObj = (CursorControl)obj;
            // BlinkTimeOff precedes BlinkTimeOn here and in Write; swapping only one side would
            // silently exchange the two values.
            bObj.BlinkTimeOff = reader.ReadSingle();
            bObj.BlinkTimeOn = reader.ReadSingle();
            {
                // The offset is read X then Y, the order Write emits them in.
                float lx = reader.ReadSingle();
                float ly = reader.ReadSingle();
                bObj.Offset = new Vector2(lx, ly);
            }
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            CursorControl bObj = (CursorControl)obj;
            writer.Write(bObj.BlinkTimeOff);
            writer.Write(bObj.BlinkTimeOn);
            writer.Write(bObj.Offset.X);
            writer.Write(bObj.Offset.Y);
        }

        public override List<string> GetDependencies(object obj)
        {
            CursorControl bObj = (CursorControl)obj;
            List<string> ret = base.GetDependencies(obj);
            // Adds only this read-writer's type; the base call supplies the rest.
            ret.Add(typeof(CursorControlReadWriter).AssemblyQualifiedName);
            return ret;
        }

    }
}
