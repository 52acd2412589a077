/*
 * Copies an animated enemy spawner to and from a binary stream, on top of the fields the animated
 * game object read-writer already handles. Read and Write both run the base class first and then
 * handle this type's own fields in one fixed order. The stream carries no field names, so any
 * field added, removed or moved in one method must change in the other too. Animation IDs go
 * through the shared content manager, while plain values go straight through the reader or writer.
 * GetDependencies adds this read-writer's type name to the base list.
 */
using System;
using System.Collections.Generic;
using Paris.Game.Actor;
using System.IO;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
    public class AnimatedEnemySpawnerReadWriter : AnimatedGameObjectReadWriter
    {
        /// <summary>
        /// Returns the assembly-qualified name of the spawner type, which ties this read-writer to
        /// that class.
        /// </summary>
        public override string LinkedClass()
        {
            return typeof(AnimatedEnemySpawner).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return -2136434606; }
        }
        /// <summary>
        /// Fills obj in place when a caller passes an existing instance, and creates a new spawner
        /// only when obj is null.
        /// </summary>
        public override void Read(BinaryReader reader, ref Object obj)
        {
            //If the object's being deserialised for the first time we must create the object.
            if ( obj == null )
            {
                obj = new AnimatedEnemySpawner();
            }
            
            // The base gets obj by reference, so it reads its own fields into the instance created
            // above before any spawner field is read.
            base.Read(reader, ref obj );
            AnimatedEnemySpawner data = ( AnimatedEnemySpawner ) ( obj );
            data.DeactivateOnAnimationFinished = reader.ReadBoolean();
            data.FreezeDuration = reader.ReadSingle(); 
            // Each animation ID is read by the shared content manager, which must use exactly the
            // bytes its Save wrote in Write, or every later field would be read from the wrong
            // offset.
            data.IdleAnim = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader );
            data.IdleStartingFrame = reader.ReadInt32();
            data.ManageEnemyAnimations = reader.ReadBoolean();
            // Offset is three floats in the order X, Y, Z, which is 12 bytes, matching Write.
            float _local1 = reader.ReadSingle();
            float _local2 = reader.ReadSingle();
            float _local3 = reader.ReadSingle();
            data.Offset = new Microsoft.Xna.Framework.Vector3(_local1, _local2, _local3);
            data.PauseAnimatorBeforeSpawning = reader.ReadBoolean();
            data.PostSpawnAnim = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader );
            data.PostSpawnOverlayAnim = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader );
            data.ShakeDuration = reader.ReadSingle(); 
            // ShakeIntensity is two floats, X then Y.
            float _local4 = reader.ReadSingle();
            float _local5 = reader.ReadSingle();
            data.ShakeIntensity = new Microsoft.Xna.Framework.Vector2(_local4, _local5);
            data.SpawnAnim = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader );
            data.SpawnDuration = reader.ReadSingle(); 
        }

        /// <summary>
        /// writeType is passed only to the base, and this type's own fields are written without any
        /// marker, so Read depends on their order alone.
        /// </summary>
        public override void Write(BinaryWriter writer, Object obj, bool writeType)
        {
        base.Write(writer, obj, writeType);
        AnimatedEnemySpawner data = ( AnimatedEnemySpawner ) ( obj );
            writer.Write(data.DeactivateOnAnimationFinished);
            writer.Write(data.FreezeDuration);
            BinaryContentManager.Singleton.Save(writer, data.IdleAnim, null);
            writer.Write(data.IdleStartingFrame);
            writer.Write(data.ManageEnemyAnimations);
            writer.Write(data.Offset.X);
            writer.Write(data.Offset.Y);
            writer.Write(data.Offset.Z);
            writer.Write(data.PauseAnimatorBeforeSpawning);
            BinaryContentManager.Singleton.Save(writer, data.PostSpawnAnim, null);
            BinaryContentManager.Singleton.Save(writer, data.PostSpawnOverlayAnim, null);
            writer.Write(data.ShakeDuration);
            writer.Write(data.ShakeIntensity.X);
            writer.Write(data.ShakeIntensity.Y);
            BinaryContentManager.Singleton.Save(writer, data.SpawnAnim, null);
            writer.Write(data.SpawnDuration);
        }

        /// <summary>
        /// Returns the base list with this read-writer's assembly-qualified name added, and the
        /// cast throws InvalidCastException when obj is some other type.
        /// </summary>
        public override List<string> GetDependencies(Object obj)
        {
            AnimatedEnemySpawner data = ( AnimatedEnemySpawner ) ( obj );
        List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(AnimatedEnemySpawnerReadWriter).AssemblyQualifiedName);
            return dependencies;
        }

    }
}
