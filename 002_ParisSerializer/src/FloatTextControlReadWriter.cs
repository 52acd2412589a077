/*
 * Reads and writes FloatTextControl objects: the MenuObjectReadWriter fields first, then text
 * styling, a format LocID and format string, scale, alignment, colours, font, text offset and the
 * numeric Value itself. Read and Write share one field order, with enums as 32-bit ints, optional
 * colours and the font through BinaryContentManager, and each vector as X then Y floats.
 * GetDependencies adds this read-writer and the two enum types to the base list.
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
    public class FloatTextControlReadWriter : MenuObjectReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(FloatTextControl).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return -1172521078;
            }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            // A null argument means a new FloatTextControl is created; otherwise the caller's
            // object is updated in place.
            if (obj == null) { obj = new FloatTextControl(); }
            base.Read(reader, ref obj);
            FloatTextControl bObj = (FloatTextControl)obj;
            bObj.Case = (TextCase)reader.ReadInt32();
            bObj.DropShadowColor = (OptionalColorID)BinaryContentManager.Singleton.Read(reader);
            {
                float lx = reader.ReadSingle();
                float ly = reader.ReadSingle();
                bObj.DropShadowOffset = new Vector2(lx, ly);
            }
            // FormatLocID and FormatString are separate entries: the first is a localisation key
            // written as its ID, the second a plain string that Write turns into an empty string
            // when null.
            bObj.FormatLocID = new LocID(reader.ReadString());
            bObj.FormatString = reader.ReadString();
            bObj.OutlineColor = (OptionalColorID)BinaryContentManager.Singleton.Read(reader);
            bObj.Scale = reader.ReadSingle();
            // The alignment comes back from a 32-bit int, the same width Write casts it to.
            bObj.TextAlignement = (Alignment)reader.ReadInt32();
            bObj.TextColor = (OptionalColorID)BinaryContentManager.Singleton.Read(reader);
            bObj.TextFont = (FontID)BinaryContentManager.Singleton.Read(reader);
            bObj.TextGradientColor = (OptionalColorID)BinaryContentManager.Singleton.Read(reader);
            {
                float lx = reader.ReadSingle();
                float ly = reader.ReadSingle();
                bObj.TextOffset = new Vector2(lx, ly);
            }
            // Value is stored last, as a four-byte float right after TextOffset's eight bytes.
            bObj.Value = reader.ReadSingle();
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            // Base fields precede the control's own, as in Read; moving this call shifts every
            // field below.
            base.Write(writer, obj, writeType);
            FloatTextControl bObj = (FloatTextControl)obj;
            writer.Write((int)bObj.Case);
            BinaryContentManager.Singleton.Save(writer, bObj.DropShadowColor, null);
            writer.Write(bObj.DropShadowOffset.X);
            writer.Write(bObj.DropShadowOffset.Y);
            writer.Write(bObj.FormatLocID.ID);
            // BinaryWriter.Write(string) does not accept null, so a null FormatString is written
            // as an empty string.
            writer.Write(bObj.FormatString == null ? "" : bObj.FormatString);
            BinaryContentManager.Singleton.Save(writer, bObj.OutlineColor, null);
            writer.Write(bObj.Scale);
            // Alignment is cast to int, matching the ReadInt32 and cast back in Read.
            writer.Write((int)bObj.TextAlignement);
            BinaryContentManager.Singleton.Save(writer, bObj.TextColor, null);
            BinaryContentManager.Singleton.Save(writer, bObj.TextFont, null);
            BinaryContentManager.Singleton.Save(writer, bObj.TextGradientColor, null);
            writer.Write(bObj.TextOffset.X);
            writer.Write(bObj.TextOffset.Y);
            writer.Write(bObj.Value);
        }

        public override List<string> GetDependencies(object obj)
        {
            FloatTextControl bObj = (FloatTextControl)obj;
            List<string> ret = base.GetDependencies(obj);
            // Lists this read-writer and the two enums, TextCase and Alignment, whose values are
            // stored as ints.
            ret.Add(typeof(FloatTextControlReadWriter).AssemblyQualifiedName);
            ret.Add(typeof(TextCase).AssemblyQualifiedName);
            ret.Add(typeof(Alignment).AssemblyQualifiedName);
            return ret;
        }

    }
}
