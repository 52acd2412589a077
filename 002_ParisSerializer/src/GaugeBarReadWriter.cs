/*
 * Serializes a GaugeBar after the MenuObjectReadWriter base data. The fields cover a background
 * color, path and region, a bar color, path and region, and then two floats and a flag. Read and
 * Write share one field order, with colors stored as four bytes, regions as four Int32 values and
 * paths as strings, so any change must be applied to both methods.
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
    public class GaugeBarReadWriter : MenuObjectReadWriter
    {

        public override string LinkedClass()
        {
            return typeof(GaugeBar).AssemblyQualifiedName;
        }

        public override int VERSION => 1237462763;


        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                // A GaugeBar is created only when obj is null; otherwise the given instance is
                // filled.
                obj = new GaugeBar();
            }

            base.Read(reader, ref obj);

            var script = (GaugeBar)obj;

            // The background color is stored as R, G, B, A bytes.
            var BackgroundColor_R = reader.ReadByte();
            var BackgroundColor_G = reader.ReadByte();
            var BackgroundColor_B = reader.ReadByte();
            var BackgroundColor_A = reader.ReadByte();
            script.BackgroundColor = new Color(BackgroundColor_R, BackgroundColor_G, BackgroundColor_B, BackgroundColor_A);
            // The background path reads back as "" if it was null when written, because Write
            // stores null as an empty string.
            script.BackgroundPath = reader.ReadString();
            // The background region is stored as X, Y, Width, Height Int32 values.
            var BackgroundRegion_x = reader.ReadInt32();
            var BackgroundRegion_y = reader.ReadInt32();
            var BackgroundRegion_width = reader.ReadInt32();
            var BackgroundRegion_height = reader.ReadInt32();
            script.BackgroundRegion = new Rectangle(BackgroundRegion_x, BackgroundRegion_y, BackgroundRegion_width, BackgroundRegion_height);
            // The bar's color, path and region use the same layout as the background block just
            // read.
            var BarColor_R = reader.ReadByte();
            var BarColor_G = reader.ReadByte();
            var BarColor_B = reader.ReadByte();
            var BarColor_A = reader.ReadByte();
            script.BarColor = new Color(BarColor_R, BarColor_G, BarColor_B, BarColor_A);
            script.BarPath = reader.ReadString();
            var BarRegion_x = reader.ReadInt32();
            var BarRegion_y = reader.ReadInt32();
            var BarRegion_width = reader.ReadInt32();
            var BarRegion_height = reader.ReadInt32();
            script.BarRegion = new Rectangle(BarRegion_x, BarRegion_y, BarRegion_width, BarRegion_height);
            // EditorRatio and IncrementWhenControlled are stored as 4-byte floats, followed by the
            // StretchBarTexture flag as a single boolean byte.
            script.EditorRatio = reader.ReadSingle();
            script.IncrementWhenControlled = reader.ReadSingle();
            script.StretchBarTexture = reader.ReadBoolean();
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            // The base fields come first, then this class's fields in Read's order.
            base.Write(writer, obj, writeType);

            var script = (GaugeBar)obj;
            writer.Write(script.BackgroundColor.R);
            writer.Write(script.BackgroundColor.G);
            writer.Write(script.BackgroundColor.B);
            writer.Write(script.BackgroundColor.A);
            // A null path becomes an empty string here, because BinaryWriter.Write(string) does
            // not accept null.
            writer.Write(script.BackgroundPath == null ? "" : script.BackgroundPath);
            writer.Write(script.BackgroundRegion.X);
            writer.Write(script.BackgroundRegion.Y);
            writer.Write(script.BackgroundRegion.Width);
            writer.Write(script.BackgroundRegion.Height);
            writer.Write(script.BarColor.R);
            writer.Write(script.BarColor.G);
            writer.Write(script.BarColor.B);
            writer.Write(script.BarColor.A);
            writer.Write(script.BarPath == null ? "" : script.BarPath);
            writer.Write(script.BarRegion.X);
            writer.Write(script.BarRegion.Y);
            writer.Write(script.BarRegion.Width);
            writer.Write(script.BarRegion.Height);
            // These last three values must stay in the order EditorRatio, IncrementWhenControlled,
            // StretchBarTexture to line up with Read.
            writer.Write(script.EditorRatio);
            writer.Write(script.IncrementWhenControlled);
            writer.Write(script.StretchBarTexture);

        }
        /// <summary>
        /// Returns the base list with this read-writer's name added.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            var data = (GaugeBar)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add((typeof(GaugeBarReadWriter)).AssemblyQualifiedName);
            return dependencies;
        }


    }
}
