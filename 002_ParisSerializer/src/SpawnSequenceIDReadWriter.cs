/*
 * Binds SpawnSequenceID to CollectionIDGuidIndexedReadWriter. Read creates the object if needed
 * and Write passes it on, with the base class handling every byte of the stream. GetDependencies
 * appends only this class's name.
 */
using System.Collections.Generic;
using Paris.Game.Data;
using Microsoft.Xna.Framework;
using Paris.Engine.BinaryContent;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Types;
using System.IO;
using Paris.Engine;
using Paris.Engine.Data;

namespace ParisSerializer
{
    /// <summary>
    /// Serializer/Read Writer for SpawnSequenceIDReadWriter
    /// </summary>
    public class SpawnSequenceIDReadWriter : CollectionIDGuidIndexedReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.Actor.SpawnSequenceID).AssemblyQualifiedName;
        }
        public override int VERSION
        {
            get
            {
                return -1772717054;
            }
        }
        /// <summary>
        /// Read method for -SpawnSequenceID-
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                // Creating a SpawnSequenceID here means base.Read fills an object of this exact
                // type.
                obj = new Paris.Game.Actor.SpawnSequenceID();
            }
            base.Read(reader, ref obj);
            // The cast only checks the type; with a non-null obj of another type it throws after
            // base.Read has consumed its data.
            var reading = (Paris.Game.Actor.SpawnSequenceID)obj;
        }
        /// <summary>
        /// Write method for -SpawnSequenceID-
        /// </summary>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            var writing = (Paris.Game.Actor.SpawnSequenceID)obj;
        }
        /// <summary>
        /// Adds this read/writer's name to the list from the base class.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            var castedObj = (Paris.Game.Actor.SpawnSequenceID)obj;
            var ret = base.GetDependencies(obj);
            ret.Add(typeof(SpawnSequenceIDReadWriter).AssemblyQualifiedName);
            return ret;
        }
    }
}
