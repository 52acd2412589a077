/*
 * Links the engine's player manager to the Paris object reader/writer it derives from, without
 * adding fields. Read creates an instance when none is supplied and lets the base fill it, Write
 * defers to the base, and GetDependencies appends this writer's name to the base list.
 */
using System;

namespace ParisSerializer
{
    public class PlayerManagerReadWriter : ParisSerializer.ParisObjectReadWriter
    {
        public override string LinkedClass()
        {
            return (typeof(Paris.Engine.Player.PlayerManager)).AssemblyQualifiedName;
        }

        public override System.Int32 VERSION { get { return -1816500162; } }

        public override void Read(System.IO.BinaryReader reader, ref object obj)
        {
            // Creating the instance before calling base.Read lets the base populate a
            // PlayerManager instead of receiving null.
            if (obj == null)
            { obj = new Paris.Engine.Player.PlayerManager(); }
            base.Read(reader, ref obj);
            Paris.Engine.Player.PlayerManager elem = (Paris.Engine.Player.PlayerManager)obj;
        }

        public override void Write(System.IO.BinaryWriter writer, object obj, System.Boolean writeType)
        {
            base.Write(writer, obj, writeType);
            Paris.Engine.Player.PlayerManager elem = (Paris.Engine.Player.PlayerManager)obj;
        }

        public override System.Collections.Generic.List<System.String> GetDependencies(System.Object obj)
        {
            Paris.Engine.Player.PlayerManager elem = (Paris.Engine.Player.PlayerManager)obj;
            System.Collections.Generic.List<System.String> deps = base.GetDependencies(obj);
            // The base list comes first, so this writer's name follows whatever the object
            // reader/writer already reported.
            deps.Add(typeof(ParisSerializer.PlayerManagerReadWriter).AssemblyQualifiedName);
            return deps;
        }
    }
}
