// Stand-in for the game engine: the base of a class that reads and writes one kind of object of the
// binary content. Each kind names the class it serves with LinkedClass; a subclass reads and writes
// its base's fields first (base.Read/base.Write), then its own.
using System.Collections.Generic;
using System.IO;

namespace Paris.Engine.BinaryContent
{
    public abstract class BinaryReadWriter
    {
        /// <summary>The assembly-qualified name of the class this reads and writes.</summary>
        public abstract string LinkedClass();

        /// <summary>The layout's number: data written with another number is not read.</summary>
        public virtual int VERSION { get { return 0; } }

        public virtual void BeginRead(BinaryReader reader, ref object obj)
        {
        }

        public virtual void Read(BinaryReader reader, ref object obj)
        {
        }

        public virtual void EndRead(BinaryReader reader, ref object obj)
        {
        }

        public virtual void BeginWrite(BinaryWriter writer, object obj)
        {
        }

        public virtual void Write(BinaryWriter writer, object obj, bool writeType)
        {
        }

        public virtual void EndWrite(BinaryWriter writer, object obj)
        {
        }

        /// <summary>The read-writers this one needs, its bases' first.</summary>
        public virtual List<string> GetDependencies(object obj)
        {
            return new List<string>();
        }
    }
}
