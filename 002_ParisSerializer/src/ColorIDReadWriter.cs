/*
 * Reads and writes ColorID values by handing the whole stream to the indexed-string base
 * read-writer, adding no fields of its own. Read creates an instance when given null so the base
 * can fill it, and GetDependencies extends the base list with this read-writer's
 * assembly-qualified name.
 */
using System.Collections.Generic;
using System.IO;
using Paris.Engine.BinaryContent;
using Paris.Engine.Types;

namespace ParisSerializer
{
    public class ColorIDReadWriter : CollectionIDStringIndexedReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(ColorID).AssemblyQualifiedName;
        }
        public override int VERSION { get { return 2045852673; } }

        public override void Read(BinaryReader reader, ref object obj)
        {
            // A null obj means the caller wants a fresh instance, which comes back to it through
            // ref.
            if(obj == null)
            {
                obj = new ColorID();
            }
            base.Read(reader, ref obj);

            ColorID target = (ColorID)obj;

        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            ColorID source = (ColorID)obj;

        }

        public override List<string> GetDependencies(object obj)
        {
            ColorID source = (ColorID)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(ColorIDReadWriter).AssemblyQualifiedName);
            return dependencies;
        }


    }
}
