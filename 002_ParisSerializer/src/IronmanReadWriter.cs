/*
 * Copies an Ironman player to and from a binary stream. It adds one float, PassiveDuration, after
 * the fields of the player read-writer, and registers its own name as a dependency.
 */
using System;
using System.Collections.Generic;
using Paris.Game.Actor;
using System.IO;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
    public class IronmanReadWriter : PlayerReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Ironman).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return -1954395044; }
        }
        /// <summary>
        /// Creates an Ironman when obj is null, then lets the base read the player fields into it
        /// first.
        /// </summary>
        public override void Read(BinaryReader reader, ref Object obj)
        {
            //If the object's being deserialised for the first time we must create the object.
            if ( obj == null )
            {
                obj = new Ironman();
            }
            
            base.Read(reader, ref obj );
            Ironman data = ( Ironman ) ( obj );
            // PassiveDuration is the last 4 bytes of this type's part of the stream, written after
            // the base fields.
            data.PassiveDuration = reader.ReadSingle(); 
        }

        public override void Write(BinaryWriter writer, Object obj, bool writeType)
        {
        base.Write(writer, obj, writeType);
        Ironman data = ( Ironman ) ( obj );
            writer.Write(data.PassiveDuration);
        }

        /// <summary>
        /// Returns the base list with this read-writer's assembly-qualified name added.
        /// </summary>
        public override List<string> GetDependencies(Object obj)
        {
            Ironman data = ( Ironman ) ( obj );
        List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(IronmanReadWriter).AssemblyQualifiedName);
            return dependencies;
        }

    }
}
