/*
 * Serializes a GroupControl, which adds no fields of its own: Read and Write only pass through to
 * MenuObjectReadWriter, so the stream holds just the base data. BorderedGroupControlReadWriter
 * derives from this class and adds its fields after these.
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
    public class GroupControlReadWriter : MenuObjectReadWriter
    {

        public override string LinkedClass()
        {
            return typeof(GroupControl).AssemblyQualifiedName;
        }

        public override int VERSION => 653227728;


        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                // A GroupControl is created only when obj is null; an instance that
                // BorderedGroupControlReadWriter passes in is kept and filled by the base.
                obj = new GroupControl();
            }

            base.Read(reader, ref obj);

            var script = (GroupControl)obj;

        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            var script = (GroupControl)obj;

        }
        /// <summary>
        /// The dependencies are the base list plus this read-writer's name, and derived
        /// read-writers append to this result.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            var data = (GroupControl)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add((typeof(GroupControlReadWriter)).AssemblyQualifiedName);
            return dependencies;
        }


    }
}
