/*
 * Serializes a CheatManager as a GameMenu followed by two font values. The fonts are stored as
 * 32-bit integers, heading first and then main, after everything GameMenuReadWriter writes.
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
    public class CheatManagerReadWriter : GameMenuReadWriter
    {

        public override string LinkedClass()
        {
            return typeof(CheatManager).AssemblyQualifiedName;
        }

        public override int VERSION => -2116256847;


        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new CheatManager();
            }

            // GameMenuReadWriter's Read runs first and consumes the menu object list, so the two
            // font integers are read only after that list.
            base.Read(reader, ref obj);

            var script = (CheatManager)obj;

            script.CheatMenuHeadingFont = reader.ReadInt32();
            script.CheatMenuMainFont = reader.ReadInt32();
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            // The fonts have to be written in the same order Read takes them: heading, then main.
            base.Write(writer, obj, writeType);

            var script = (CheatManager)obj;
            writer.Write(script.CheatMenuHeadingFont);
            writer.Write(script.CheatMenuMainFont);

        }
        /// <summary>
        /// Returns GameMenuReadWriter's dependencies plus this read-writer's name.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            var data = (CheatManager)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add((typeof(CheatManagerReadWriter)).AssemblyQualifiedName);
            return dependencies;
        }


    }
}
