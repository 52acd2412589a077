/*
 * Serializes a DebugLevelSelect as a GameMenu followed by two font values. The heading font and
 * then the main font are stored as 32-bit integers after everything GameMenuReadWriter writes.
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
    public class DebugLevelSelectReadWriter : GameMenuReadWriter
    {

        public override string LinkedClass()
        {
            return typeof(DebugLevelSelect).AssemblyQualifiedName;
        }

        public override int VERSION => -1427249649;


        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new DebugLevelSelect();
            }

            // GameMenuReadWriter reads the menu object list first; the font integers follow it in
            // the stream.
            base.Read(reader, ref obj);

            var script = (DebugLevelSelect)obj;

            script.HeadingFont = reader.ReadInt32();
            script.MainFont = reader.ReadInt32();
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            // Writes the fonts after the base menu data, heading before main, matching Read.
            base.Write(writer, obj, writeType);

            var script = (DebugLevelSelect)obj;
            writer.Write(script.HeadingFont);
            writer.Write(script.MainFont);

        }
        /// <summary>
        /// Returns GameMenuReadWriter's dependencies plus this read-writer's name.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            var data = (DebugLevelSelect)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add((typeof(DebugLevelSelectReadWriter)).AssemblyQualifiedName);
            return dependencies;
        }


    }
}
