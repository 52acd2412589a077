/*
 * Links RecordableInputAction to the InputActionReadWriter layout without adding any fields, so
 * its bytes match the base record exactly. Read creates the RecordableInputAction subtype when
 * none is supplied, and GetDependencies appends this read-writer's name.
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
    public class RecordableInputActionReadWriter : InputActionReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Engine.Input.RecordableInputAction).AssemblyQualifiedName;
        }
        public override int VERSION
        { get { return -205675563; } }
        public override void Read(BinaryReader reader, ref object obj)
        {
            // Creating the subtype before base.Read means the base fills a RecordableInputAction
            // instance and does not receive a null obj.
            if (obj == null) { obj = new Paris.Engine.Input.RecordableInputAction(); }
            base.Read(reader, ref obj);
            // This cast adds no data; it only throws when obj is some other type.
            Paris.Engine.Input.RecordableInputAction RecordableInputActionCast = (Paris.Engine.Input.RecordableInputAction)obj;
        }

        public override void Write(BinaryWriter writer, object obj, Boolean writeType)
        {
            base.Write(writer, obj, writeType);
            // Nothing follows the base data, so any field added here would also need a matching
            // read in Read.
            Paris.Engine.Input.RecordableInputAction RecordableInputActionCast = (Paris.Engine.Input.RecordableInputAction)obj;
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Engine.Input.RecordableInputAction RecordableInputActionCast = (Paris.Engine.Input.RecordableInputAction)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof (RecordableInputActionReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
