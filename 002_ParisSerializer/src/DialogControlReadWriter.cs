/*
 * Serializes DialogControl objects, which carry far more state than the other controls: timing,
 * line padding, box size and texture, text placement, colours and a text sound. After the
 * MenuObjectReadWriter fields, Read and Write walk the same fixed sequence, and every read must
 * line up with its write byte for byte. Its colours are plain Color values stored as four raw
 * bytes, while the font and sound IDs go through BinaryContentManager.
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
    public class DialogControlReadWriter : MenuObjectReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(DialogControl).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return -733589558;
            }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            // When no object is supplied, a new DialogControl is made so base.Read can populate
            // the inherited fields first.
            if (obj == null) { obj = new DialogControl(); }
            base.Read(reader, ref obj);
            DialogControl bObj = (DialogControl)obj;
            bObj.AutoAdvanceTimer = reader.ReadSingle();
            // BinaryReader and BinaryWriter use one byte per bool, so this flag sits between two
            // four-byte floats.
            bObj.AutoPadButtonLinesEnable = reader.ReadBoolean();
            bObj.AutoPadButtonLinesExtraOffsetY = reader.ReadSingle();
            bObj.AutoPadButtonLinesExtraSizeY = reader.ReadSingle();
            {
                float lx = reader.ReadSingle();
                float ly = reader.ReadSingle();
                bObj.BoxSize = new Vector2(lx, ly);
            }
            // Write replaces a null path with an empty string, so a missing texture path reads
            // back as an empty string, not null.
            bObj.BoxTexturePath = reader.ReadString();
            bObj.Case = (TextCase)reader.ReadInt32();
            bObj.CenterText = reader.ReadBoolean();
            bObj.CenterTextVertical = reader.ReadBoolean();
            {
                // Colours are four bytes in R, G, B, A order; a half-transparent red (255, 0, 0,
                // 128) is stored as the bytes 255, 0, 0, 128.
                byte lr = reader.ReadByte();
                byte lg = reader.ReadByte();
                byte lb = reader.ReadByte();
                byte la = reader.ReadByte();
                bObj.DropShadowColor = new Color(lr, lg, lb, la);
            }
            {
                // Every Vector2 in this layout is two floats, X first, eight bytes in all.
                float lx = reader.ReadSingle();
                float ly = reader.ReadSingle();
                bObj.DropShadowOffset = new Vector2(lx, ly);
            }
            bObj.FirstLineOffsetX = reader.ReadSingle();
            bObj.IsInteractive = reader.ReadBoolean();
            {
                float lx = reader.ReadSingle();
                float ly = reader.ReadSingle();
                bObj.LineOffset = new Vector2(lx, ly);
            }
            bObj.LoopOnLastLine = reader.ReadBoolean();
            bObj.MoreArrowPath = reader.ReadString();
            {
                float lx = reader.ReadSingle();
                float ly = reader.ReadSingle();
                bObj.MoreArrowPos = new Vector2(lx, ly);
            }
            {
                float lx = reader.ReadSingle();
                float ly = reader.ReadSingle();
                bObj.Offset = new Vector2(lx, ly);
            }
            {
                byte lr = reader.ReadByte();
                byte lg = reader.ReadByte();
                byte lb = reader.ReadByte();
                byte la = reader.ReadByte();
                bObj.OutlineColor = new Color(lr, lg, lb, la);
            }
            bObj.OverrideString = reader.ReadString();
            bObj.ResizeParentBoxVertical = reader.ReadBoolean();
            // The localisation key is stored as its ID string and wrapped in a new LocID on load.
            bObj.Text = new LocID(reader.ReadString());
            {
                byte lr = reader.ReadByte();
                byte lg = reader.ReadByte();
                byte lb = reader.ReadByte();
                byte la = reader.ReadByte();
                bObj.TextColor = new Color(lr, lg, lb, la);
            }
            // The font and sound IDs are the only fields here read through BinaryContentManager,
            // so their size in the stream is set by that manager.
            bObj.TextFont = (FontID)BinaryContentManager.Singleton.Read(reader);
            {
                float lx = reader.ReadSingle();
                float ly = reader.ReadSingle();
                bObj.TextOffset = new Vector2(lx, ly);
            }
            bObj.TextSound = (SoundID)BinaryContentManager.Singleton.Read(reader);
            bObj.TextSoundEnabled = reader.ReadBoolean();
            // TextSpeed is the last field; Write ends with it too.
            bObj.TextSpeed = reader.ReadSingle();
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            // The base layout must come first, as in Read; everything below is written in the
            // exact order Read consumes it.
            base.Write(writer, obj, writeType);
            DialogControl bObj = (DialogControl)obj;
            writer.Write(bObj.AutoAdvanceTimer);
            writer.Write(bObj.AutoPadButtonLinesEnable);
            writer.Write(bObj.AutoPadButtonLinesExtraOffsetY);
            writer.Write(bObj.AutoPadButtonLinesExtraSizeY);
            writer.Write(bObj.BoxSize.X);
            writer.Write(bObj.BoxSize.Y);
            // BinaryWriter.Write(string) does not accept null, so null paths and strings are
            // written as empty strings.
            writer.Write(bObj.BoxTexturePath == null ? "" : bObj.BoxTexturePath);
            writer.Write((int)bObj.Case);
            writer.Write(bObj.CenterText);
            writer.Write(bObj.CenterTextVertical);
            // Colour bytes go out R, G, B, A, the order Read rebuilds them in.
            writer.Write(bObj.DropShadowColor.R);
            writer.Write(bObj.DropShadowColor.G);
            writer.Write(bObj.DropShadowColor.B);
            writer.Write(bObj.DropShadowColor.A);
            writer.Write(bObj.DropShadowOffset.X);
            writer.Write(bObj.DropShadowOffset.Y);
            writer.Write(bObj.FirstLineOffsetX);
            writer.Write(bObj.IsInteractive);
            writer.Write(bObj.LineOffset.X);
            writer.Write(bObj.LineOffset.Y);
            writer.Write(bObj.LoopOnLastLine);
            writer.Write(bObj.MoreArrowPath == null ? "" : bObj.MoreArrowPath);
            writer.Write(bObj.MoreArrowPos.X);
            writer.Write(bObj.MoreArrowPos.Y);
            writer.Write(bObj.Offset.X);
            writer.Write(bObj.Offset.Y);
            writer.Write(bObj.OutlineColor.R);
            writer.Write(bObj.OutlineColor.G);
            writer.Write(bObj.OutlineColor.B);
            writer.Write(bObj.OutlineColor.A);
            writer.Write(bObj.OverrideString == null ? "" : bObj.OverrideString);
            writer.Write(bObj.ResizeParentBoxVertical);
            // Only the LocID's ID string is written; Read rebuilds the LocID from it.
            writer.Write(bObj.Text.ID);
            writer.Write(bObj.TextColor.R);
            writer.Write(bObj.TextColor.G);
            writer.Write(bObj.TextColor.B);
            writer.Write(bObj.TextColor.A);
            BinaryContentManager.Singleton.Save(writer, bObj.TextFont, null);
            writer.Write(bObj.TextOffset.X);
            writer.Write(bObj.TextOffset.Y);
            // The sound ID is saved through BinaryContentManager, paired with the Read call for
            // TextSound.
            BinaryContentManager.Singleton.Save(writer, bObj.TextSound, null);
            writer.Write(bObj.TextSoundEnabled);
            writer.Write(bObj.TextSpeed);
        }

        public override List<string> GetDependencies(object obj)
        {
            DialogControl bObj = (DialogControl)obj;
            List<string> ret = base.GetDependencies(obj);
            // Adds this read-writer and TextCase, the one enum stored as an int here; Color,
            // Vector2 and the ID types are not listed.
            ret.Add(typeof(DialogControlReadWriter).AssemblyQualifiedName);
            ret.Add(typeof(TextCase).AssemblyQualifiedName);
            return ret;
        }

    }
}
