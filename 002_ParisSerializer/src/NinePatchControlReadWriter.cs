/*
 * Serializes a NinePatchControl after the MenuObjectReadWriter base data: four unsigned margins, a
 * size rectangle, a stretch flag and a texture path. Read and Write use one shared order, so a
 * change to either must be made in both.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Paris;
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
    public class NinePatchControlReadWriter : MenuObjectReadWriter
    {

        public override string LinkedClass()
        {
            return typeof(NinePatchControl).AssemblyQualifiedName;
        }

        public override int VERSION => -538661611;


        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                // A NinePatchControl is created only when obj is null.
                obj = new NinePatchControl();
            }

            base.Read(reader, ref obj);

            var script = (NinePatchControl)obj;

            // The margins are read as unsigned 32-bit values in bottom, left, right, top order,
            // which is not the top-first order someone might expect.
            script.MarginBottom = reader.ReadUInt32();
            script.MarginLeft = reader.ReadUInt32();
            script.MarginRight = reader.ReadUInt32();
            script.MarginTop = reader.ReadUInt32();
            // Size is stored as X, Y, Width, Height Int32 values; for example, a rectangle of (0,
            // 0, 64, 32) is four Int32s: 0, 0, 64, 32.
            var Size_x = reader.ReadInt32();
            var Size_y = reader.ReadInt32();
            var Size_width = reader.ReadInt32();
            var Size_height = reader.ReadInt32();
            script.Size = new Rectangle(Size_x, Size_y, Size_width, Size_height);
            script.StretchMiddle = reader.ReadBoolean();
            // TexturePath is the last field, and it reads back as "" if it was null when written.
            script.TexturePath = reader.ReadString();
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            var script = (NinePatchControl)obj;
            // The margins are written as unsigned values, so they pair with the ReadUInt32 calls
            // in Read.
            writer.Write(script.MarginBottom);
            writer.Write(script.MarginLeft);
            writer.Write(script.MarginRight);
            writer.Write(script.MarginTop);
            writer.Write(script.Size.X);
            writer.Write(script.Size.Y);
            writer.Write(script.Size.Width);
            writer.Write(script.Size.Height);
            writer.Write(script.StretchMiddle);
            // A null path is stored as an empty string, because BinaryWriter.Write(string) does
            // not accept null.
            writer.Write(script.TexturePath == null ? "" : script.TexturePath);

        }
        /// <summary>
        /// Returns the base list with this read-writer's name added.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            var data = (NinePatchControl)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add((typeof(NinePatchControlReadWriter)).AssemblyQualifiedName);
            return dependencies;
        }


    }
}
