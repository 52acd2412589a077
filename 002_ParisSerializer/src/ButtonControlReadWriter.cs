/*
 * Converts ButtonControl menu objects to and from a flat binary stream, on top of the layout
 * handled by MenuObjectReadWriter. Read and Write both call the base first, then handle the
 * button's own fields in one fixed order, so the two methods must stay in step field for field.
 * Enums go out as 32-bit ints, optional colours and the font go through BinaryContentManager, and
 * the drop-shadow offset is two floats. GetDependencies extends the base list with the
 * assembly-qualified names of this read-writer and the enums the layout stores.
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
    public class ButtonControlReadWriter : MenuObjectReadWriter
    {
        /// <summary>
        /// Names the handled type by its assembly-qualified name, not its short name.
        /// </summary>
        public override string LinkedClass()
        {
            return typeof(ButtonControl).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return -866312199;
            }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            // A null target gets a fresh ButtonControl so the base read has an object to fill; a
            // passed-in object is filled in place instead.
            if (obj == null) { obj = new ButtonControl(); }
            base.Read(reader, ref obj);
            ButtonControl bObj = (ButtonControl)obj;
            // Enums are stored as raw 32-bit ints, so a stored number with no matching member
            // still casts back without error.
            bObj.Action = (MenuAction)reader.ReadInt32();
            bObj.Alignement = (Alignment)reader.ReadInt32();
            bObj.Case = (TextCase)reader.ReadInt32();
            // These IDs are read through BinaryContentManager rather than as fixed-size values, so
            // their length in the stream depends on how that manager encodes them.
            bObj.DropShadowColor = (OptionalColorID)BinaryContentManager.Singleton.Read(reader);
            {
                // X is read before Y, matching Write; a stored offset of (3, -1) is eight bytes:
                // the float 3 then the float -1.
                float lx = reader.ReadSingle();
                float ly = reader.ReadSingle();
                bObj.DropShadowOffset = new Vector2(lx, ly);
            }
            bObj.DropShadowOutlineColor = (OptionalColorID)BinaryContentManager.Singleton.Read(reader);
            bObj.LineBreakSize = reader.ReadInt32();
            bObj.OutlineColor = (OptionalColorID)BinaryContentManager.Singleton.Read(reader);
            // Write never stores null here, so a button saved with a null OverrideString reads
            // back with an empty string.
            bObj.OverrideString = reader.ReadString();
            bObj.Text = new LocID(reader.ReadString());
            bObj.TextColor = (OptionalColorID)BinaryContentManager.Singleton.Read(reader);
            bObj.TextFont = (FontID)BinaryContentManager.Singleton.Read(reader);
            bObj.TextGradientColor = (OptionalColorID)BinaryContentManager.Singleton.Read(reader);
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            // Base fields are written before the button's own, mirroring Read; moving this call
            // would shift every field that follows.
            base.Write(writer, obj, writeType);
            ButtonControl bObj = (ButtonControl)obj;
            writer.Write((int)bObj.Action);
            writer.Write((int)bObj.Alignement);
            writer.Write((int)bObj.Case);
            BinaryContentManager.Singleton.Save(writer, bObj.DropShadowColor, null);
            writer.Write(bObj.DropShadowOffset.X);
            writer.Write(bObj.DropShadowOffset.Y);
            BinaryContentManager.Singleton.Save(writer, bObj.DropShadowOutlineColor, null);
            writer.Write(bObj.LineBreakSize);
            BinaryContentManager.Singleton.Save(writer, bObj.OutlineColor, null);
            // BinaryWriter.Write(string) does not accept null, so a null OverrideString is written
            // as an empty string.
            writer.Write(bObj.OverrideString == null ? "" : bObj.OverrideString);
            writer.Write(bObj.Text.ID);
            BinaryContentManager.Singleton.Save(writer, bObj.TextColor, null);
            BinaryContentManager.Singleton.Save(writer, bObj.TextFont, null);
            BinaryContentManager.Singleton.Save(writer, bObj.TextGradientColor, null);
        }

        public override List<string> GetDependencies(object obj)
        {
            ButtonControl bObj = (ButtonControl)obj;
            List<string> ret = base.GetDependencies(obj);
            // Adds this read-writer's type and the three enum types whose ints appear in the
            // stream; the ID types saved through BinaryContentManager are not added.
            ret.Add(typeof(ButtonControlReadWriter).AssemblyQualifiedName);
            ret.Add(typeof(MenuAction).AssemblyQualifiedName);
            ret.Add(typeof(Alignment).AssemblyQualifiedName);
            ret.Add(typeof(TextCase).AssemblyQualifiedName);
            return ret;
        }

    }
}
