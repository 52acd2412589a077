/*
 * Serializes RenderPassControl objects, which add only a render-pass offset to the
 * MenuObjectReadWriter layout. Read fills the base fields, then reads the offset as X and Y
 * floats; Write emits the same eight bytes after the base fields, so the two stay aligned.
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
    public class RenderPassControlReadWriter : MenuObjectReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(RenderPassControl).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return -1661731087;
            }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            // A null target becomes a new RenderPassControl so the base read has something to
            // fill.
            if (obj == null) { obj = new RenderPassControl(); }
            base.Read(reader, ref obj);
            RenderPassControl bObj = (RenderPassControl)obj;
            {
                // An offset of (16, -8) is stored as the float 16 then the float -8, matching
                // Write's X-then-Y order.
                float lx = reader.ReadSingle();
                float ly = reader.ReadSingle();
                bObj.RenderPassOffset = new Vector2(lx, ly);
            }
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            // The base fields go first so the offset lands where Read expects it.
            base.Write(writer, obj, writeType);
            RenderPassControl bObj = (RenderPassControl)obj;
            writer.Write(bObj.RenderPassOffset.X);
            writer.Write(bObj.RenderPassOffset.Y);
        }

        public override List<string> GetDependencies(object obj)
        {
            RenderPassControl bObj = (RenderPassControl)obj;
            List<string> ret = base.GetDependencies(obj);
            // Adds only this read-writer's type to the base list; no enums are stored here.
            ret.Add(typeof(RenderPassControlReadWriter).AssemblyQualifiedName);
            return ret;
        }

    }
}
