using System;
using System.IO;
using System.Collections.Generic;

using Paris.Engine.GameObject;

namespace ParisSerializer
{
    /// <summary>
    /// Stores a BasicAnimatedGameObject: it adds no fields of its own, so its data is exactly what
    /// the animated-object handler writes.
    /// </summary>
    public class BasicAnimatedGameObjectReadWriter : AnimatedGameObjectReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(BasicAnimatedGameObject).AssemblyQualifiedName;
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null) { obj = new BasicAnimatedGameObject(); }
            base.Read(reader, ref obj);
        }

        public override void Write(BinaryWriter writer, object obj, Boolean writeType)
        {
            base.Write(writer, obj, writeType);
        }

        public override List<string> GetDependencies(object obj)
        {
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(BasicAnimatedGameObjectReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
