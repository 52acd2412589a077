/*
 * Converts an AnimatedObjectControl to and from a binary stream, storing its own animation and
 * display fields after the data handled by MenuObjectReadWriter. Read and Write each run the base
 * class first and then walk the same fixed field order, so a change to one must be matched in the
 * other. GetDependencies adds this read-writer's type name to the base list.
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
    using Paris.Engine.Graphics.Animations;
    public class AnimatedObjectControlReadWriter : MenuObjectReadWriter
    {

        public override string LinkedClass()
        {
            return typeof(AnimatedObjectControl).AssemblyQualifiedName;
        }

        public override int VERSION => 1573203683;


        /// <summary>
        /// Fills obj, creating an AnimatedObjectControl only when the caller passes null; a caller
        /// that passes its own instance gets these fields written onto that object instead.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new AnimatedObjectControl();
            }

            // The base class's fields come first in the stream, so they have to be read before
            // this class's fields.
            base.Read(reader, ref obj);

            var script = (AnimatedObjectControl)obj;

            script.AnimationPath = reader.ReadString();
            // The texture and start animation IDs are read through the shared BinaryContentManager
            // rather than as plain primitives, matching the Save calls in Write.
            script.AnimationTexture = (AnimationTextureID)BinaryContentManager.Singleton.Read(reader);
            script.LeftRight = reader.ReadBoolean();
            script.Scale = reader.ReadSingle();
            script.ShaderPaletteIndex = reader.ReadInt32();
            script.StartAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            // The color is stored as four single bytes in R, G, B, A order.
            var StartAnimColor_R = reader.ReadByte();
            var StartAnimColor_G = reader.ReadByte();
            var StartAnimColor_B = reader.ReadByte();
            var StartAnimColor_A = reader.ReadByte();
            script.StartAnimColor = new Color(StartAnimColor_R, StartAnimColor_G, StartAnimColor_B, StartAnimColor_A);
            script.StartAnimFrame = reader.ReadInt32();
            script.StartHorizontalFlipped = reader.ReadBoolean();
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            var script = (AnimatedObjectControl)obj;
            // A null path is written as an empty string, so after a round trip AnimationPath comes
            // back as "" rather than null.
            writer.Write(script.AnimationPath == null ? "" : script.AnimationPath);
            BinaryContentManager.Singleton.Save(writer, script.AnimationTexture, null);
            writer.Write(script.LeftRight);
            writer.Write(script.Scale);
            writer.Write(script.ShaderPaletteIndex);
            BinaryContentManager.Singleton.Save(writer, script.StartAnim, null);
            writer.Write(script.StartAnimColor.R);
            writer.Write(script.StartAnimColor.G);
            writer.Write(script.StartAnimColor.B);
            writer.Write(script.StartAnimColor.A);
            writer.Write(script.StartAnimFrame);
            writer.Write(script.StartHorizontalFlipped);

        }
        /// <summary>
        /// Returns the base class's dependency list with this read-writer's assembly-qualified name
        /// appended.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            var data = (AnimatedObjectControl)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add((typeof(AnimatedObjectControlReadWriter)).AssemblyQualifiedName);
            return dependencies;
        }


    }
}
