/*
 * Serializes a MenuTextureControl as the MenuObjectReadWriter base data followed by a tint color,
 * a drawing offset, a texture path, a scale and a vertical flip flag. Read and Write use the same
 * order, with the color stored as four bytes and the offset as two floats.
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
    public class MenuTextureControlReadWriter : MenuObjectReadWriter
    {

        public override string LinkedClass()
        {
            return typeof(MenuTextureControl).AssemblyQualifiedName;
        }

        public override int VERSION => -1476204531;


        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                // Creates the control only when obj is null.
                obj = new MenuTextureControl();
            }

            base.Read(reader, ref obj);

            var script = (MenuTextureControl)obj;

            // The color is stored as single bytes in R, G, B, A order.
            var Color_R = reader.ReadByte();
            var Color_G = reader.ReadByte();
            var Color_B = reader.ReadByte();
            var Color_A = reader.ReadByte();
            script.Color = new Color(Color_R, Color_G, Color_B, Color_A);
            // The offset is stored as two 4-byte floats, X then Y.
            var Offset_x = reader.ReadSingle();
            var Offset_y = reader.ReadSingle();
            script.Offset = new Vector2(Offset_x, Offset_y);
            // Path comes back as "" rather than null, because Write stores a null path as an empty
            // string.
            script.Path = reader.ReadString();
            script.Scale = reader.ReadSingle();
            script.VerticalFlip = reader.ReadBoolean();
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            // The base fields are written first, then the fields below in the order Read expects.
            base.Write(writer, obj, writeType);

            var script = (MenuTextureControl)obj;
            writer.Write(script.Color.R);
            writer.Write(script.Color.G);
            writer.Write(script.Color.B);
            writer.Write(script.Color.A);
            writer.Write(script.Offset.X);
            writer.Write(script.Offset.Y);
            writer.Write(script.Path == null ? "" : script.Path);
            writer.Write(script.Scale);
            writer.Write(script.VerticalFlip);

        }
        /// <summary>
        /// Appends this read-writer's name to the base dependency list.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            var data = (MenuTextureControl)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add((typeof(MenuTextureControlReadWriter)).AssemblyQualifiedName);
            return dependencies;
        }


    }
}
