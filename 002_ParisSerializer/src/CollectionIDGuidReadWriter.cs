/*
 * Binds the engine's CollectionIDGuid type to a binary reader/writer that adds no fields of its
 * own. Read and Write defer entirely to the base BinaryReadWriter, so the byte layout is whatever
 * the base produces, and GetDependencies extends the base list with this writer's own type name.
 */
using System;

namespace ParisSerializer
{
    public class CollectionIDGuidReadWriter : Paris.Engine.BinaryContent.BinaryReadWriter
    {
        public override string LinkedClass()
        {
            return (typeof(Paris.Engine.CollectionIDGuid)).AssemblyQualifiedName;
        }

        public override System.Int32 VERSION { get { return -725738312; } }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            // Unlike most readers here, no instance is created when obj is null, so whatever the
            // base does with a null obj decides the result.
            base.Read(reader, ref obj);
            Paris.Engine.CollectionIDGuid elem = (Paris.Engine.CollectionIDGuid)obj;
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, System.Boolean writeType)
        {
            base.Write(writer, obj, writeType);
            Paris.Engine.CollectionIDGuid elem = (Paris.Engine.CollectionIDGuid)obj;
        }

        public override System.Collections.Generic.List<System.String> GetDependencies(System.Object obj)
        {
            Paris.Engine.CollectionIDGuid elem = (Paris.Engine.CollectionIDGuid)obj;
            System.Collections.Generic.List<System.String> deps = base.GetDependencies(obj);
            deps.Add(typeof(ParisSerializer.CollectionIDGuidReadWriter).AssemblyQualifiedName);
            return deps;
        }
    }
}
