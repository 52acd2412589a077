/*
 * Links RecordableHeldInputAction to the HeldInputActionReadWriter layout without adding any
 * fields. Its record holds exactly the bytes the base read-writer produces. Read creates the
 * RecordableHeldInputAction subtype when none is supplied, and GetDependencies appends this
 * read-writer's name.
 */
using System;
using System.Dynamic;
using System.CodeDom;
using System.IO;
using Microsoft.Xna;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

using Paris;

namespace ParisSerializer
{
    public class RecordableHeldInputActionReadWriter : HeldInputActionReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.Input.RecordableHeldInputAction).AssemblyQualifiedName;
        }
        public override int VERSION
        { get { return 1024319763; } }
        public override void Read(BinaryReader reader, ref object obj)
        {
            // Creating the instance here means base.Read receives a non-null
            // RecordableHeldInputAction to fill, not a null obj.
            if (obj == null) { obj = new Paris.Engine.Input.RecordableHeldInputAction(); }
            base.Read(reader, ref obj);
            // The cast reads nothing; it only throws an InvalidCastException when obj is of
            // another type.
            Paris.Engine.Input.RecordableHeldInputAction RecordableHeldInputActionCast = (Paris.Engine.Input.RecordableHeldInputAction)obj;
        }

        public override void Write(BinaryWriter writer, object obj, Boolean writeType)
        {
            base.Write(writer, obj, writeType);
            // No fields are written after the base data.
            Paris.Engine.Input.RecordableHeldInputAction RecordableHeldInputActionCast = (Paris.Engine.Input.RecordableHeldInputAction)obj;
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Engine.Input.RecordableHeldInputAction RecordableHeldInputActionCast = (Paris.Engine.Input.RecordableHeldInputAction)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof (RecordableHeldInputActionReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
