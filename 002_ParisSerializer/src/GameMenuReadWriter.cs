/*
 * Converts a GameMenu to and from binary form as a count followed by each child MenuObject, with
 * every child passed through BinaryContentManager. It also forwards the BeginRead, EndRead,
 * BeginWrite and EndWrite hooks to the GameMenu instance after the BinaryReadWriter base has run
 * its version, so the menu takes part in those phases. CheatManagerReadWriter and
 * DebugLevelSelectReadWriter build on this class.
 */
using System;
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
using System.Linq;
using static Paris.Engine.Graphics.Renderer;
using Microsoft.Xna.Framework;


namespace ParisSerializer
{
    public class GameMenuReadWriter : BinaryReadWriter
    {

        public override string LinkedClass()
        {
            return typeof(GameMenu).AssemblyQualifiedName;
        }

        public override int VERSION => -789993115;


        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new GameMenu();
            }

            base.Read(reader, ref obj);

            var script = (GameMenu)obj;

            // The list length comes first as an Int32, and a count of zero reads no items. Each
            // item is cast to MenuObject, so any other type in the stream throws
            // InvalidCastException.
            int LISTCOUNT = reader.ReadInt32();
            for (int i = 0; i < LISTCOUNT; i++){
                var data = (MenuObject)BinaryContentManager.Singleton.Read(reader);
                // Items are appended to ObjectList after anything the instance already holds.
                script.ObjectList.Add(data);
                
            }
        }

        public override void BeginWrite(BinaryWriter writer, object obj)
        {
            // The base hook runs before the menu's own BeginWrite; the other three hooks keep the
            // same base-first order.
            base.BeginWrite(writer, obj);

            var script = (GameMenu)obj;
            script.BeginWrite(writer);
        }

        public override void EndWrite(BinaryWriter writer, object obj)
        {
            base.EndWrite(writer, obj);

            var script = (GameMenu)obj;
            script.EndWrite(writer);
        }

        public override void BeginRead(BinaryReader reader, ref object obj)
        {
            base.BeginRead(reader, ref obj);

            var script = (GameMenu)obj;
            script.BeginRead(reader);
        }

        public override void EndRead(BinaryReader reader, ref object obj)
        {
            base.EndRead(reader, ref obj);

            var script = (GameMenu)obj;
            script.EndRead(reader);
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            var script = (GameMenu)obj;

            // The count is written before the items so Read knows how many to take back.
            writer.Write(script.ObjectList.Count);
            for (int i = 0; i < script.ObjectList.Count; i++)
            {
                // Each child is saved through BinaryContentManager, mirroring the
                // BinaryContentManager.Read call used for each item in Read.
                BinaryContentManager.Singleton.Save(writer, script.ObjectList[i], null);
            }

        }
        public override List<string> GetDependencies(object obj)
        {
            var data = (GameMenu)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add((typeof(GameMenuReadWriter)).AssemblyQualifiedName);
            return dependencies;
        }


    }
}
