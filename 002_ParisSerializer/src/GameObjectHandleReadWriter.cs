/*
 * Serializes a GameObjectHandle as the base Guid-indexed data followed by its ID as a Guid string.
 * Write emits ID.ToString(), the 36-character hyphenated form. Read parses that same text with the
 * Guid string constructor, which throws FormatException on text that is not a Guid.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Paris.Engine.BinaryContent;
using Paris.Engine.GameObject;

namespace ParisSerializer
{
    public class GameObjectHandleReadWriter : CollectionIDGuidIndexedReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(GameObjectHandle).AssemblyQualifiedName;
        }
        public override int VERSION { get { return 1799080338; } }

        /// <summary>
        /// A null obj is replaced with a new handle before the base reads, and it is returned
        /// through ref.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            if(obj == null)
            {
                obj = new GameObjectHandle();
            }
            base.Read(reader, ref obj);

            GameObjectHandle target = (GameObjectHandle)obj;
            target = new GameObjectHandle(new Guid(reader.ReadString()));

        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            GameObjectHandle source = (GameObjectHandle)obj;
            writer.Write(source.ID.ToString());

        }

        public override List<string> GetDependencies(object obj)
        {
            GameObjectHandle source = (GameObjectHandle)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(GameObjectHandleReadWriter).AssemblyQualifiedName);
            return dependencies;
        }


    }
}
