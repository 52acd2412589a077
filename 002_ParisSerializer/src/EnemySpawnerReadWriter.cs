/*
 * Reads and writes an EnemySpawner after the base enemy fields, covering two animation IDs, spawn
 * timing and speeds, a spawn object ID and a spawn offset. Read and Write share the field order,
 * and it must stay identical in both.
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
    /// Serializer/Read Writer for EnemySpawnerReadWriter
    /// </summary>
    public class EnemySpawnerReadWriter : EnemyReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.Actor.EnemySpawner).AssemblyQualifiedName;
        }
        public override int VERSION
        {
            get
            {
                return -87661220;
            }
        }
        /// <summary>
        /// Read method for -EnemySpawner-
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            // A null obj gets a new EnemySpawner through the ref parameter; a supplied object is
            // filled in place.
            if (obj == null)
            {
                obj = new Paris.Game.Actor.EnemySpawner();
            }
            base.Read(reader, ref obj);
            var reading = (Paris.Game.Actor.EnemySpawner)obj;
            // PostSpawnAnim comes before SpawnAnim in the stream, matching the Save calls in
            // Write; swapping only one side would load each animation into the other field.
            reading.PostSpawnAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            reading.SpawnAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            reading.SpawnDelay = reader.ReadSingle();
            reading.SpawnHorizontalSpeed = reader.ReadSingle();
            // Length-prefixed string; a null SpawnObjectId was written as "" and comes back empty.
            reading.SpawnObjectId = reader.ReadString();
            {
                // SpawnOffset is X, Y, Z floats, 12 bytes.
                float x = reader.ReadSingle();
                float y = reader.ReadSingle();
                float z = reader.ReadSingle();
                reading.SpawnOffset = new Vector3(x, y, z);
            }
            reading.SpawnVerticalSpeed = reader.ReadSingle();
        }
        /// <summary>
        /// Write method for -EnemySpawner-
        /// </summary>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            var writing = (Paris.Game.Actor.EnemySpawner)obj;
            BinaryContentManager.Singleton.Save(writer, writing.PostSpawnAnim, null);
            BinaryContentManager.Singleton.Save(writer, writing.SpawnAnim, null);
            writer.Write(writing.SpawnDelay);
            writer.Write(writing.SpawnHorizontalSpeed);
            writer.Write(((writing.SpawnObjectId == null)? "" : writing.SpawnObjectId));
            writer.Write(writing.SpawnOffset.X);
            writer.Write(writing.SpawnOffset.Y);
            writer.Write(writing.SpawnOffset.Z);
            writer.Write(writing.SpawnVerticalSpeed);
        }
        /// <summary>
        /// Returns the base dependency list with this read/writer's name added.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            var castedObj = (Paris.Game.Actor.EnemySpawner)obj;
            var ret = base.GetDependencies(obj);
            ret.Add(typeof(EnemySpawnerReadWriter).AssemblyQualifiedName);
            return ret;
        }
    }
}
