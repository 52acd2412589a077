/*
 * Adds a single float, ProjectileTargetHeightRatio, to the base enemy layout when reading or
 * writing a SentinelMK2. In both Read and Write the float follows everything EnemyReadWriter
 * handles.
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
    /// Serializer/Read Writer for SentinelMK2ReadWriter
    /// </summary>
    public class SentinelMK2ReadWriter : EnemyReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.Actor.SentinelMK2).AssemblyQualifiedName;
        }
        public override int VERSION
        {
            get
            {
                return 573641560;
            }
        }
        /// <summary>
        /// Read method for -SentinelMK2-
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            // A null obj becomes a new SentinelMK2 returned through the ref parameter; otherwise
            // the given object is filled.
            if (obj == null)
            {
                obj = new Paris.Game.Actor.SentinelMK2();
            }
            base.Read(reader, ref obj);
            var reading = (Paris.Game.Actor.SentinelMK2)obj;
            // These are the last 4 bytes this class reads; Write emits the same float right after
            // base.Write.
            reading.ProjectileTargetHeightRatio = reader.ReadSingle();
        }
        /// <summary>
        /// Write method for -SentinelMK2-
        /// </summary>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            var writing = (Paris.Game.Actor.SentinelMK2)obj;
            writer.Write(writing.ProjectileTargetHeightRatio);
        }
        /// <summary>
        /// Returns the base list with this read/writer's name appended.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            var castedObj = (Paris.Game.Actor.SentinelMK2)obj;
            var ret = base.GetDependencies(obj);
            ret.Add(typeof(SentinelMK2ReadWriter).AssemblyQualifiedName);
            return ret;
        }
    }
}
