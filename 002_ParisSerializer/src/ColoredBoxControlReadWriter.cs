/*
 * Serializes a ColoredBoxControl as the MenuObjectReadWriter base data followed by a fill color, a
 * rectangle and an outline color. Read and Write follow the same order, with each color stored as
 * four bytes and the rectangle as four Int32 values.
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
    public class ColoredBoxControlReadWriter : MenuObjectReadWriter
    {

        public override string LinkedClass()
        {
            return typeof(ColoredBoxControl).AssemblyQualifiedName;
        }

        public override int VERSION => 117343120;


        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                // A new ColoredBoxControl is made only when obj is null; an instance that is
                // passed in is filled in place.
                obj = new ColoredBoxControl();
            }

            base.Read(reader, ref obj);

            var script = (ColoredBoxControl)obj;

            // The fill color is stored as single bytes in R, G, B, A order.
            var Color_R = reader.ReadByte();
            var Color_G = reader.ReadByte();
            var Color_B = reader.ReadByte();
            var Color_A = reader.ReadByte();
            script.Color = new Color(Color_R, Color_G, Color_B, Color_A);
            // The rectangle is stored as X, Y, Width, Height; for example, a 10 by 20 box at (5,
            // 6) is written as 5, 6, 10, 20 and read back in that order.
            var Dimensions_x = reader.ReadInt32();
            var Dimensions_y = reader.ReadInt32();
            var Dimensions_width = reader.ReadInt32();
            var Dimensions_height = reader.ReadInt32();
            script.Dimensions = new Rectangle(Dimensions_x, Dimensions_y, Dimensions_width, Dimensions_height);
            // The outline color comes after the rectangle, in the same byte layout as the fill
            // color.
            var OutlineColor_R = reader.ReadByte();
            var OutlineColor_G = reader.ReadByte();
            var OutlineColor_B = reader.ReadByte();
            var OutlineColor_A = reader.ReadByte();
            script.OutlineColor = new Color(OutlineColor_R, OutlineColor_G, OutlineColor_B, OutlineColor_A);
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            // The base fields are written first, then the values in exactly the order Read
            // consumes them.
            base.Write(writer, obj, writeType);

            var script = (ColoredBoxControl)obj;
            writer.Write(script.Color.R);
            writer.Write(script.Color.G);
            writer.Write(script.Color.B);
            writer.Write(script.Color.A);
            writer.Write(script.Dimensions.X);
            writer.Write(script.Dimensions.Y);
            writer.Write(script.Dimensions.Width);
            writer.Write(script.Dimensions.Height);
            writer.Write(script.OutlineColor.R);
            writer.Write(script.OutlineColor.G);
            writer.Write(script.OutlineColor.B);
            writer.Write(script.OutlineColor.A);

        }
        /// <summary>
        /// Appends this read-writer's name to the base dependency list.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            var data = (ColoredBoxControl)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add((typeof(ColoredBoxControlReadWriter)).AssemblyQualifiedName);
            return dependencies;
        }


    }
}
