// Stand-in for the game engine: saves objects to and reads them from binary content. An object is
// written as a mark (null or not), the name of its class, its read-writer's VERSION, then its fields
// through the read-writer whose LinkedClass names its exact class. The read-writers are found by
// reflection in the loaded assemblies.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Paris.Engine.BinaryContent
{
    public class BinaryContentManager
    {
        private readonly Dictionary<string, BinaryReadWriter> _readWriters = new Dictionary<string, BinaryReadWriter>();
        private List<Type> _genericReadWriters;

        public static BinaryContentManager Singleton { get; } = new BinaryContentManager();

        public void Save(BinaryWriter writer, object obj, Type type = null)
        {
            writer.Write(obj != null);
            if (obj == null)
                return;

            BinaryReadWriter readWriter = GetReadWriter((type ?? obj.GetType()).AssemblyQualifiedName);
            writer.Write(readWriter.LinkedClass());
            writer.Write(readWriter.VERSION);
            readWriter.BeginWrite(writer, obj);
            readWriter.Write(writer, obj, true);
            readWriter.EndWrite(writer, obj);
        }

        public object Read(BinaryReader reader)
        {
            if (!reader.ReadBoolean())
                return null;

            string linkedClass = reader.ReadString();
            int version = reader.ReadInt32();
            BinaryReadWriter readWriter = GetReadWriter(linkedClass);
            if (version != readWriter.VERSION)
                throw new InvalidDataException(string.Format("{0} was written with layout {1}; this build reads layout {2}", linkedClass, version, readWriter.VERSION));

            object obj = Activator.CreateInstance(Type.GetType(linkedClass, true), true);
            readWriter.BeginRead(reader, ref obj);
            readWriter.Read(reader, ref obj);
            readWriter.EndRead(reader, ref obj);
            return obj;
        }

        private BinaryReadWriter GetReadWriter(string linkedClass)
        {
            // Assemblies load as they are first used: look again when a class is not known yet.
            BinaryReadWriter readWriter;
            if (_genericReadWriters == null || !_readWriters.ContainsKey(linkedClass))
                FindReadWriters();
            if (_readWriters.TryGetValue(linkedClass, out readWriter))
                return readWriter;

            Type type = Type.GetType(linkedClass);
            if (type != null && type.IsGenericType)
            {
                foreach (Type generic in _genericReadWriters)
                {
                    BinaryReadWriter closed;
                    try
                    {
                        closed = (BinaryReadWriter)Activator.CreateInstance(generic.MakeGenericType(type.GetGenericArguments()));
                    }
                    catch (ArgumentException)
                    {
                        continue;
                    }

                    if (closed.LinkedClass() == linkedClass)
                        return _readWriters[linkedClass] = closed;
                }
            }

            throw new InvalidDataException("No read-writer for " + linkedClass);
        }

        private void FindReadWriters()
        {
            _genericReadWriters = new List<Type>();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(type => type != null).ToArray();
                }

                foreach (Type type in types.Where(type => type.IsSubclassOf(typeof(BinaryReadWriter)) && !type.IsAbstract))
                {
                    if (type.IsGenericTypeDefinition)
                    {
                        _genericReadWriters.Add(type);
                        continue;
                    }

                    BinaryReadWriter readWriter = (BinaryReadWriter)Activator.CreateInstance(type);
                    _readWriters[readWriter.LinkedClass()] = readWriter;
                }
            }
        }
    }
}
