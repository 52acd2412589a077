/*
 * Links EnemyStrafer to the binary content system without adding any fields of its own. Read,
 * Write and GetDependencies each defer to EnemyReadWriter, so a strafer's stream layout is exactly
 * the base enemy layout.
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
    /// Serializer/Read Writer for EnemyStraferReadWriter
    /// </summary>
    public class EnemyStraferReadWriter : EnemyReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.Actor.EnemyStrafer).AssemblyQualifiedName;
        }
        public override int VERSION
        {
            get
            {
                return -569671973;
            }
        }
        /// <summary>
        /// Read method for -EnemyStrafer-
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            // A null obj becomes a new EnemyStrafer, so base.Read fills a strafer rather than an
            // object of another type.
            if (obj == null)
            {
                obj = new Paris.Game.Actor.EnemyStrafer();
            }
            base.Read(reader, ref obj);
            // Only the cast remains; with a non-null obj of another type it throws after the base
            // fields are read.
            var reading = (Paris.Game.Actor.EnemyStrafer)obj;
        }
        /// <summary>
        /// Write method for -EnemyStrafer-
        /// </summary>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            var writing = (Paris.Game.Actor.EnemyStrafer)obj;
        }
        /// <summary>
        /// Adds this read/writer's name to the base list.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            var castedObj = (Paris.Game.Actor.EnemyStrafer)obj;
            var ret = base.GetDependencies(obj);
            ret.Add(typeof(EnemyStraferReadWriter).AssemblyQualifiedName);
            return ret;
        }
    }
}
