using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Paris.Engine.BinaryContent;
using Paris.Engine.Data;
using Paris.Engine.Localisation;
using Paris.Game.Actor;
using Paris.Game.Attacks;
using Paris.Game.Data;
using Paris.Game.System.Attacks;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Stats;
using Paris.Engine.Types;
using Paris.Engine.Scene;
using Paris.Engine.Audio;

namespace ParisSerializer
{
    /// <summary>
    /// Defines how to Save and Load BinaryReader and Binary writer.
    /// </summary>
    public class EnemyDroneReadWriter : EnemyReadWriter
    {
        /// <summary>
        /// The full class name that this serializer is used for.
        /// </summary>
        public override string LinkedClass()
        {
            // Registers this writer for EnemyDrone objects.
            return typeof(EnemyDrone).AssemblyQualifiedName;
        }

        /// <summary>
        /// The static version that was used to help ensure save and load with Deltas doesn't cause problems later.
        /// </summary>
        public override int VERSION
        {
            get
            {
                // Opaque layout number for this writer. Keep it paired with the field order below.
                return -1100167509;
            }
        }

        /// <summary>
        /// Reads data from the BinaryReader and then populates the given parameter.
        /// </summary>
        /// <param name="reader">The stream to read from.</param>
        /// <param name="obj">The underlying object to load.</param>
        public override void Read(BinaryReader reader, ref object obj)
        {
            // Creates the object when none is passed, so the fields below have a target.
            if (obj == null)
            {
                obj = new EnemyDrone();
            }
            base.Read(reader, ref obj);
            EnemyDrone objAsEnemyDrone = (EnemyDrone)obj;
            objAsEnemyDrone.AlertMoveSpeedFactor = reader.ReadSingle();
            // Range is read Min then Max.
            float delayBetweenSpawns_x = reader.ReadSingle();
            float delayBetweenSpawns_y = reader.ReadSingle();
            objAsEnemyDrone.DelayBetweenSpawns = new Range(delayBetweenSpawns_x, delayBetweenSpawns_y);
            objAsEnemyDrone.DetectionRingDepthRange = reader.ReadSingle();
            objAsEnemyDrone.DetectionRingOffset = reader.ReadSingle();
            objAsEnemyDrone.DetectionRingWidthRange = reader.ReadSingle();
            objAsEnemyDrone.LockFacingDirection = reader.ReadBoolean();
            // The enum is read from a 4-byte int with an unchecked cast.
            objAsEnemyDrone.MoveType = (Paris.Game.Actor.EnemyDrone.MovementType)reader.ReadInt32();
            // A count prefix tells how many path nodes follow. With a count of 0 the list is left
            // as it was.
            int pathNodesCount = reader.ReadInt32();
            for (int i = 0; i < pathNodesCount; i++)
            {
                // Each node is two floats, X then Y, 8 bytes.
                Paris.Engine.Types.PropertyVector2 pathNodestemp = new Paris.Engine.Types.PropertyVector2();
                pathNodestemp.X = reader.ReadSingle();
                pathNodestemp.Y = reader.ReadSingle();
                // Nodes are appended, so nodes already in PathNodes stay ahead of the loaded ones.
                objAsEnemyDrone.PathNodes.Add(pathNodestemp);
            }
            objAsEnemyDrone.SpawnAllOnce = reader.ReadBoolean();
            // The group ID is read through the content manager, matching the Save call in Write.
            objAsEnemyDrone.SpawnGroup = (Paris.Engine.Scene.GroupID)BinaryContentManager.Singleton.Read(reader);
            float spawnGroupInterval_x = reader.ReadSingle();
            float spawnGroupInterval_y = reader.ReadSingle();
            objAsEnemyDrone.SpawnGroupInterval = new Range(spawnGroupInterval_x, spawnGroupInterval_y);
            objAsEnemyDrone.SwitchToAlertAnim = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader);
        }

        /// <summary>
        /// Save the given variables out to the BinaryWriter.
        /// </summary>
        /// <param name="writer">The stream to save.</param>
        /// <param name="obj">The object to save.</param>
        /// <param name="writeType">If set to <c>true</c> write the type in first.</param>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            EnemyDrone objAsEnemyDrone = (EnemyDrone)obj;
            writer.Write(objAsEnemyDrone.AlertMoveSpeedFactor);
            writer.Write(objAsEnemyDrone.DelayBetweenSpawns.Min);
            writer.Write(objAsEnemyDrone.DelayBetweenSpawns.Max);
            writer.Write(objAsEnemyDrone.DetectionRingDepthRange);
            writer.Write(objAsEnemyDrone.DetectionRingOffset);
            writer.Write(objAsEnemyDrone.DetectionRingWidthRange);
            writer.Write(objAsEnemyDrone.LockFacingDirection);
            // The enum is written as its int value to match the ReadInt32 in Read.
            writer.Write((int)objAsEnemyDrone.MoveType);
            // The count is written first so Read knows how many X, Y pairs to take.
            writer.Write(objAsEnemyDrone.PathNodes.Count);
            for (int i = 0; i < objAsEnemyDrone.PathNodes.Count; i++)
            {
                writer.Write(objAsEnemyDrone.PathNodes[i].X);
                writer.Write(objAsEnemyDrone.PathNodes[i].Y);
            }
            writer.Write(objAsEnemyDrone.SpawnAllOnce);
            Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, objAsEnemyDrone.SpawnGroup, null);
            writer.Write(objAsEnemyDrone.SpawnGroupInterval.Min);
            writer.Write(objAsEnemyDrone.SpawnGroupInterval.Max);
            Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, objAsEnemyDrone.SwitchToAlertAnim, null);
        }

        /// <summary>
        /// Gets a list of dependent serializers for this object.
        /// </summary>
        /// <param name="obj">The object to examine.</param>
        /// <returns>The list of dependent serializers.</returns>
        public override List<string> GetDependencies(object obj)
        {
            EnemyDrone objAsEnemyDrone = (EnemyDrone)obj;
            List<string> result = base.GetDependencies(obj);
            result.Add(typeof(EnemyDroneReadWriter).AssemblyQualifiedName);
            // The MovementType enum is a dependency because its int values are stored.
            result.Add(typeof(Paris.Game.Actor.EnemyDrone.MovementType).AssemblyQualifiedName);
            return result;
        }
    }
}
