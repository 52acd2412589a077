/*
 * Reads and writes an EnemySentinelHoming after the fields that EnemyReadWriter handles, adding a
 * missile attack ID, two strings and a height ratio. Read and Write must keep these fields in the
 * same order, since they are written without names.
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
    /// Serializer/Read Writer for EnemySentinelHomingReadWriter
    /// </summary>
    public class EnemySentinelHomingReadWriter : EnemyReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.Actor.EnemySentinelHoming).AssemblyQualifiedName;
        }
        public override int VERSION
        {
            get
            {
                return 767610331;
            }
        }
        /// <summary>
        /// Read method for -EnemySentinelHoming-
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            // A null obj gets a fresh EnemySentinelHoming, handed back through the ref parameter;
            // a supplied object is filled in place.
            if (obj == null)
            {
                obj = new Paris.Game.Actor.EnemySentinelHoming();
            }
            base.Read(reader, ref obj);
            var reading = (Paris.Game.Actor.EnemySentinelHoming)obj;
            // The content manager returns an object that must be an EnemyAttackID, or this cast
            // throws InvalidCastException.
            reading.MissileBarrageAttack = (EnemyAttackID)BinaryContentManager.Singleton.Read(reader);
            reading.TargetMarkerAnimation = reader.ReadString();
            reading.TargetMarkerHeightRatio = reader.ReadSingle();
            reading.TargetMarkerPath = reader.ReadString();
        }
        /// <summary>
        /// Write method for -EnemySentinelHoming-
        /// </summary>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            var writing = (Paris.Game.Actor.EnemySentinelHoming)obj;
            BinaryContentManager.Singleton.Save(writer, writing.MissileBarrageAttack, null);
            // Null strings are written as "", so after a round trip TargetMarkerAnimation and
            // TargetMarkerPath are never null.
            writer.Write(((writing.TargetMarkerAnimation == null)? "" : writing.TargetMarkerAnimation));
            writer.Write(writing.TargetMarkerHeightRatio);
            writer.Write(((writing.TargetMarkerPath == null)? "" : writing.TargetMarkerPath));
        }
        /// <summary>
        /// Appends only this read/writer's own type name to the list built by the base class.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            var castedObj = (Paris.Game.Actor.EnemySentinelHoming)obj;
            var ret = base.GetDependencies(obj);
            ret.Add(typeof(EnemySentinelHomingReadWriter).AssemblyQualifiedName);
            return ret;
        }
    }
}
