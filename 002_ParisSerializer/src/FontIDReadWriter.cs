namespace ParisSerializer
{
    using Paris.Engine.Graphics.Font;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Handles font IDs; every byte it reads and writes comes from the string-indexed collection
    /// base, adding no fields of its own.
    /// </summary>
    public class FontIDReadWriter : CollectionIDStringIndexedReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(FontID).AssemblyQualifiedName;
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new FontID();
            }
            base.Read(reader, ref obj);
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
        }

        public override List<string> GetDependencies(object obj)
        {
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(FontIDReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
