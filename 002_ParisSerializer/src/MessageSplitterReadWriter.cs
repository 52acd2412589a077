/*
 * Serializes MessageSplitter's Targets after the GameObject2d base data: an Int32 count, then one
 * Guid string per target handle. Read rebuilds each entry as a new GameObjectHandleListWrapper
 * whose Handle is parsed from the string, and appends it to Targets, so Write and Read must agree
 * on count-then-strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Paris.Engine.BinaryContent;
using Paris.Engine.Gameplay;

namespace ParisSerializer
{
    public class MessageSplitterReadWriter : GameObject2dReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(MessageSplitter).AssemblyQualifiedName;
        }
        public override int VERSION { get { return 2111241065; } }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if(obj == null)
            {
                obj = new MessageSplitter();
            }
            base.Read(reader, ref obj);

            MessageSplitter target = (MessageSplitter)obj;
            Int32 TargetsCount = reader.ReadInt32();
            // Three targets give a count of 3 followed by three Guid strings; a count of 0 leaves
            // Targets as it was.
            for(int i=0; i < TargetsCount; ++i)
            {
                var object1 = new Paris.Engine.GameObject.GameObjectHandleListWrapper();
                object1.Handle = new Paris.Engine.GameObject.GameObjectHandle(new Guid(reader.ReadString()));
                target.Targets.Add(object1);
            }

        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            MessageSplitter source = (MessageSplitter)obj;
            writer.Write(source.Targets.Count);
            for (int i = 0; i < source.Targets.Count; ++i)
            {
                // Only the handle's ID is stored, in its default hyphenated string form, which the
                // Guid constructor in Read parses back.
                writer.Write(source.Targets[i].Handle.ID.ToString());
            }

        }

        public override List<string> GetDependencies(object obj)
        {
            MessageSplitter source = (MessageSplitter)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(MessageSplitterReadWriter).AssemblyQualifiedName);
            return dependencies;
        }


    }
}
