/*
 * Links RecordableInputDirectionAction to the InputDirectionActionReadWriter layout without adding
 * any fields, so the record holds only what the base writes. Read creates the
 * RecordableInputDirectionAction subtype when none is supplied, and GetDependencies appends this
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
    public class RecordableInputDirectionActionReadWriter : InputDirectionActionReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.Input.RecordableInputDirectionAction).AssemblyQualifiedName;
        }
        public override int VERSION
        { get { return -2120941543; } }
        public override void Read(BinaryReader reader, ref object obj)
        {
            // The instance is created here, before base.Read, so the base fills an object of this
            // subtype rather than receiving null.
            if (obj == null) { obj = new Paris.Engine.Input.RecordableInputDirectionAction(); }
            base.Read(reader, ref obj);
            // The cast reads nothing; it only throws an InvalidCastException when obj has another
            // type.
            Paris.Engine.Input.RecordableInputDirectionAction RecordableInputDirectionActionCast = (Paris.Engine.Input.RecordableInputDirectionAction)obj;
        }

        public override void Write(BinaryWriter writer, object obj, Boolean writeType)
        {
            base.Write(writer, obj, writeType);
            // No bytes are written after the base data, and Read consumes none after the base
            // read.
            Paris.Engine.Input.RecordableInputDirectionAction RecordableInputDirectionActionCast = (Paris.Engine.Input.RecordableInputDirectionAction)obj;
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Engine.Input.RecordableInputDirectionAction RecordableInputDirectionActionCast = (Paris.Engine.Input.RecordableInputDirectionAction)obj;
            List<string> dependencies = base.GetDependencies(obj);
            // This read-writer's name is added to the dependency list after the base entries.
            dependencies.Add(typeof (RecordableInputDirectionActionReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
