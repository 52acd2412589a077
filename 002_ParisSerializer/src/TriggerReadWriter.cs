using System;
using System.IO;
using System.Collections.Generic;

using Paris.Engine;

namespace ParisSerializer
{
    /// <summary>
    /// Stores a Trigger: it adds no fields of its own, so its data is exactly what the Trigger3D
    /// handler writes (zone, depth, targets and flags).
    /// </summary>
    public class TriggerReadWriter : Trigger3DReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Trigger).AssemblyQualifiedName;
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null) { obj = new Trigger(); }
            base.Read(reader, ref obj);
        }

        public override void Write(BinaryWriter writer, object obj, Boolean writeType)
        {
            base.Write(writer, obj, writeType);
        }

        public override List<string> GetDependencies(object obj)
        {
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(TriggerReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
