/*
 * Serializes MenuTextControl objects: after the MenuObjectReadWriter fields come case, drop
 * shadow, safe-frame flag, line-break size, outline, override string, scale, localised text,
 * alignment, colours and font. Read and Write keep that order exactly, storing enums as 32-bit
 * ints, vectors as X then Y floats, and optional colours and the font through
 * BinaryContentManager. GetDependencies adds this read-writer and the two stored enum types to the
 * base list.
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
    public class MenuTextControlReadWriter : MenuObjectReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(MenuTextControl).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return -627482761;
            }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            // With no object supplied, a new MenuTextControl is created so the base read can fill
            // the inherited fields before the text fields below.
            if (obj == null) { obj = new MenuTextControl(); }
            base.Read(reader, ref obj);
            MenuTextControl bObj = (MenuTextControl)obj;
            bObj.Case = (TextCase)reader.ReadInt32();
            bObj.DropShadowColor = (OptionalColorID)BinaryContentManager.Singleton.Read(reader);
            {
                float lx = reader.ReadSingle();
                float ly = reader.ReadSingle();
                // The drop-shadow offset is rebuilt from X then Y, eight bytes written by Write in
                // that order.
                bObj.DropShadowOffset = new Vector2(lx, ly);
            }
            // A one-byte bool sits between the offset floats and the four-byte LineBreakSize int.
            bObj.KeepInSafeFrame = reader.ReadBoolean();
            bObj.LineBreakSize = reader.ReadInt32();
            bObj.OutlineColor = (OptionalColorID)BinaryContentManager.Singleton.Read(reader);
            // Write stores an empty string in place of null, so a null OverrideString reads back
            // as an empty string.
            bObj.OverrideString = reader.ReadString();
            bObj.Scale = reader.ReadSingle();
            // The text is stored as its localisation ID and wrapped back into a new LocID.
            bObj.Text = new LocID(reader.ReadString());
            bObj.TextAlignement = (Alignment)reader.ReadInt32();
            bObj.TextColor = (OptionalColorID)BinaryContentManager.Singleton.Read(reader);
            bObj.TextFont = (FontID)BinaryContentManager.Singleton.Read(reader);
            bObj.TextGradientColor = (OptionalColorID)BinaryContentManager.Singleton.Read(reader);
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            // Base fields are written first, mirroring Read; the order below must match Read line
            // for line.
            base.Write(writer, obj, writeType);
            MenuTextControl bObj = (MenuTextControl)obj;
            writer.Write((int)bObj.Case);
            BinaryContentManager.Singleton.Save(writer, bObj.DropShadowColor, null);
            writer.Write(bObj.DropShadowOffset.X);
            writer.Write(bObj.DropShadowOffset.Y);
            writer.Write(bObj.KeepInSafeFrame);
            writer.Write(bObj.LineBreakSize);
            BinaryContentManager.Singleton.Save(writer, bObj.OutlineColor, null);
            // BinaryWriter.Write(string) does not accept null, hence the empty-string substitute.
            writer.Write(bObj.OverrideString == null ? "" : bObj.OverrideString);
            writer.Write(bObj.Scale);
            writer.Write(bObj.Text.ID);
            writer.Write((int)bObj.TextAlignement);
            BinaryContentManager.Singleton.Save(writer, bObj.TextColor, null);
            BinaryContentManager.Singleton.Save(writer, bObj.TextFont, null);
            BinaryContentManager.Singleton.Save(writer, bObj.TextGradientColor, null);
        }

        public override List<string> GetDependencies(object obj)
        {
            MenuTextControl bObj = (MenuTextControl)obj;
            List<string> ret = base.GetDependencies(obj);
            // Adds this read-writer plus TextCase and Alignment, the enums stored as ints; the ID
            // types are not listed.
            ret.Add(typeof(MenuTextControlReadWriter).AssemblyQualifiedName);
            ret.Add(typeof(TextCase).AssemblyQualifiedName);
            ret.Add(typeof(Alignment).AssemblyQualifiedName);
            return ret;
        }

    }
}
