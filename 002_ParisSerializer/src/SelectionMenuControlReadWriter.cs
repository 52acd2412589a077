/*
 * Serializes a SelectionMenuControl after the MenuObjectReadWriter base data. Its fields cover
 * alignment and text case, cursor and off-cursor settings, sounds, offsets, scroll art and display
 * flags. Enums are stored as Int32 casts, colors as four bytes, vectors as two floats and paths as
 * strings. Sound and animation IDs pass through BinaryContentManager. Read and Write follow one
 * long shared order, so a field added, removed or moved on only one side shifts every field after
 * it.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Paris;
using Paris.Engine.Audio;
using Paris.Engine.Graphics.Animations;
using static Paris.Engine.Graphics.Renderer;
using Paris.Engine.Menu;
using Paris.Engine.Menu.Control;
using Paris.Engine;
using Paris.Engine.BinaryContent;
using System.Collections.Generic;
using static Paris.Engine.Graphics.Renderer;
using Microsoft.Xna.Framework;


namespace ParisSerializer
{
    public class SelectionMenuControlReadWriter : MenuObjectReadWriter
    {

        public override string LinkedClass()
        {
            return typeof(SelectionMenuControl).AssemblyQualifiedName;
        }

        public override int VERSION => -1003076569;


        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                // A SelectionMenuControl is created only when obj is null; a passed instance is
                // filled in place.
                obj = new SelectionMenuControl();
            }

            base.Read(reader, ref obj);

            var script = (SelectionMenuControl)obj;

            // Alignment is stored as its underlying Int32 and cast back here, so reordering the
            // enum's members changes what old values mean.
            script.Alignment = (Alignment)reader.ReadInt32();
            script.AllowSelectingDisabled = reader.ReadBoolean();
            var ArrowOffset_x = reader.ReadSingle();
            var ArrowOffset_y = reader.ReadSingle();
            script.ArrowOffset = new Vector2(ArrowOffset_x, ArrowOffset_y);
            script.CanSelectionLoop = reader.ReadBoolean();
            // TextCase uses the same Int32 cast as Alignment.
            script.Case = (TextCase)reader.ReadInt32();
            // The confirm sound ID is read through BinaryContentManager, matching the Save call in
            // Write.
            script.ConfirmSound = (SoundID)BinaryContentManager.Singleton.Read(reader);
            // The cursor is stored both as a path string and as an animation ID, string first.
            script.CursorAnim = reader.ReadString();
            script.CursorAnimID = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            // The cursor color is stored as R, G, B, A bytes.
            var CursorColor_R = reader.ReadByte();
            var CursorColor_G = reader.ReadByte();
            var CursorColor_B = reader.ReadByte();
            var CursorColor_A = reader.ReadByte();
            script.CursorColor = new Color(CursorColor_R, CursorColor_G, CursorColor_B, CursorColor_A);
            script.CursorDrawnOver = reader.ReadBoolean();
            script.CursorIsConfirmButton = reader.ReadBoolean();
            // The cursor offset is two floats, X then Y.
            var CursorOffset_x = reader.ReadSingle();
            var CursorOffset_y = reader.ReadSingle();
            script.CursorOffset = new Vector2(CursorOffset_x, CursorOffset_y);
            script.DropdownMode = reader.ReadBoolean();
            // MaxShownItems is a plain Int32, placed between the DropdownMode flag and the move
            // sound.
            script.MaxShownItems = reader.ReadInt32();
            script.MoveSound = (SoundID)BinaryContentManager.Singleton.Read(reader);
            // The off-cursor block repeats the cursor layout (path, animation ID, color) but then
            // has its own offset.
            script.OffCursorAnim = reader.ReadString();
            script.OffCursorAnimID = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            var OffCursorColor_R = reader.ReadByte();
            var OffCursorColor_G = reader.ReadByte();
            var OffCursorColor_B = reader.ReadByte();
            var OffCursorColor_A = reader.ReadByte();
            script.OffCursorColor = new Color(OffCursorColor_R, OffCursorColor_G, OffCursorColor_B, OffCursorColor_A);
            var OffCursorOffset_x = reader.ReadSingle();
            var OffCursorOffset_y = reader.ReadSingle();
            script.OffCursorOffset = new Vector2(OffCursorOffset_x, OffCursorOffset_y);
            // The general offset follows the off-cursor offset, in the same two-float form.
            var Offset_x = reader.ReadSingle();
            var Offset_y = reader.ReadSingle();
            script.Offset = new Vector2(Offset_x, Offset_y);
            script.PlayConfirmSound = reader.ReadBoolean();
            script.RenderAsActiveWhenNotInFocus = reader.ReadBoolean();
            // Three scroll paths are read as strings, with the down-arrow animation ID between the
            // arrow path and the thumb path.
            script.ScrollArrowAnimationPath = reader.ReadString();
            script.ScrollArrowPath = reader.ReadString();
            script.ScrollDownAnimID = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            script.ScrollThumbPath = reader.ReadString();
            // The thumb's vertical size offset is a single float and is followed by the up-arrow
            // animation ID.
            script.ScrollThumbVerticalSizeOffset = reader.ReadSingle();
            script.ScrollUpAnimID = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            // These two flags are the last fields in the stream.
            script.ShowSelection = reader.ReadBoolean();
            script.UseIndividualItemAlignement = reader.ReadBoolean();
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            // The base fields are written first; everything below must match Read's order field by
            // field.
            base.Write(writer, obj, writeType);

            var script = (SelectionMenuControl)obj;
            // Enums are written as Int32 so that Read can cast them back.
            writer.Write((int)script.Alignment);
            writer.Write(script.AllowSelectingDisabled);
            writer.Write(script.ArrowOffset.X);
            writer.Write(script.ArrowOffset.Y);
            writer.Write(script.CanSelectionLoop);
            writer.Write((int)script.Case);
            BinaryContentManager.Singleton.Save(writer, script.ConfirmSound, null);
            // Null strings become "" here because BinaryWriter.Write(string) does not accept null,
            // so these fields read back as "" after a round trip.
            writer.Write(script.CursorAnim == null ? "" : script.CursorAnim);
            BinaryContentManager.Singleton.Save(writer, script.CursorAnimID, null);
            writer.Write(script.CursorColor.R);
            writer.Write(script.CursorColor.G);
            writer.Write(script.CursorColor.B);
            writer.Write(script.CursorColor.A);
            writer.Write(script.CursorDrawnOver);
            writer.Write(script.CursorIsConfirmButton);
            writer.Write(script.CursorOffset.X);
            writer.Write(script.CursorOffset.Y);
            writer.Write(script.DropdownMode);
            writer.Write(script.MaxShownItems);
            // The move sound sits after MaxShownItems in the stream, as it does in Read.
            BinaryContentManager.Singleton.Save(writer, script.MoveSound, null);
            writer.Write(script.OffCursorAnim == null ? "" : script.OffCursorAnim);
            BinaryContentManager.Singleton.Save(writer, script.OffCursorAnimID, null);
            writer.Write(script.OffCursorColor.R);
            writer.Write(script.OffCursorColor.G);
            writer.Write(script.OffCursorColor.B);
            writer.Write(script.OffCursorColor.A);
            writer.Write(script.OffCursorOffset.X);
            writer.Write(script.OffCursorOffset.Y);
            writer.Write(script.Offset.X);
            writer.Write(script.Offset.Y);
            writer.Write(script.PlayConfirmSound);
            writer.Write(script.RenderAsActiveWhenNotInFocus);
            // The scroll art is written in Read's order: animation path, arrow path, down
            // animation ID, thumb path, size offset, up animation ID.
            writer.Write(script.ScrollArrowAnimationPath == null ? "" : script.ScrollArrowAnimationPath);
            writer.Write(script.ScrollArrowPath == null ? "" : script.ScrollArrowPath);
            BinaryContentManager.Singleton.Save(writer, script.ScrollDownAnimID, null);
            writer.Write(script.ScrollThumbPath == null ? "" : script.ScrollThumbPath);
            writer.Write(script.ScrollThumbVerticalSizeOffset);
            BinaryContentManager.Singleton.Save(writer, script.ScrollUpAnimID, null);
            writer.Write(script.ShowSelection);
            writer.Write(script.UseIndividualItemAlignement);

        }
        /// <summary>
        /// Besides this read-writer's name, the list names the Alignment and TextCase enum types,
        /// whose values are stored as Int32 in the stream.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            var data = (SelectionMenuControl)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add((typeof(SelectionMenuControlReadWriter)).AssemblyQualifiedName);
            dependencies.Add((typeof(Alignment)).AssemblyQualifiedName);
            dependencies.Add((typeof(TextCase)).AssemblyQualifiedName);
            return dependencies;
        }


    }
}
