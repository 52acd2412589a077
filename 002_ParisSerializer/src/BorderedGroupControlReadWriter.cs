/*
 * Serializes a BorderedGroupControl by first letting GroupControlReadWriter, and through it
 * MenuObjectReadWriter, handle the inherited data, then adding the four border sizes and the
 * border color. The fields are read and written in the same order: bottom, color, left, right,
 * top.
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
    public class BorderedGroupControlReadWriter : GroupControlReadWriter
    {

        public override string LinkedClass()
        {
            return typeof(BorderedGroupControl).AssemblyQualifiedName;
        }

        public override int VERSION => -1268458780;


        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                // The BorderedGroupControl is created before base.Read runs, so
                // GroupControlReadWriter receives a non-null obj and does not replace it with a
                // plain GroupControl.
                obj = new BorderedGroupControl();
            }

            base.Read(reader, ref obj);

            var script = (BorderedGroupControl)obj;

            script.BorderBottom = reader.ReadInt32();
            // The border color bytes sit between BorderBottom and BorderLeft in the stream, not
            // after the four sizes; moving them on only one side makes every later field read the
            // wrong bytes.
            var BorderColor_R = reader.ReadByte();
            var BorderColor_G = reader.ReadByte();
            var BorderColor_B = reader.ReadByte();
            var BorderColor_A = reader.ReadByte();
            script.BorderColor = new Color(BorderColor_R, BorderColor_G, BorderColor_B, BorderColor_A);
            script.BorderLeft = reader.ReadInt32();
            script.BorderRight = reader.ReadInt32();
            script.BorderTop = reader.ReadInt32();
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            // Inherited data is written through the base chain before this class's fields, in the
            // order Read expects.
            base.Write(writer, obj, writeType);

            var script = (BorderedGroupControl)obj;
            writer.Write(script.BorderBottom);
            writer.Write(script.BorderColor.R);
            writer.Write(script.BorderColor.G);
            writer.Write(script.BorderColor.B);
            writer.Write(script.BorderColor.A);
            writer.Write(script.BorderLeft);
            writer.Write(script.BorderRight);
            writer.Write(script.BorderTop);

        }
        /// <summary>
        /// Takes GroupControlReadWriter's list, which already holds its own entries, and appends
        /// this read-writer's name.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            var data = (BorderedGroupControl)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add((typeof(BorderedGroupControlReadWriter)).AssemblyQualifiedName);
            return dependencies;
        }


    }
}
