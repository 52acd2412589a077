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
    public class EnemyCosmicDroneReadWriter : EnemyReadWriter
    {
        /// <summary>
        /// The full class name that this serializer is used for.
        /// </summary>
        public override string LinkedClass()
        {
            // Registers this writer for EnemyCosmicDrone objects.
            return typeof(EnemyCosmicDrone).AssemblyQualifiedName;
        }

        /// <summary>
        /// The static version that was used to help ensure save and load with Deltas doesn't cause problems later.
        /// </summary>
        public override int VERSION
        {
            get
            {
                // Opaque layout number for this writer. Keep it paired with the field order below.
                return 1602094728;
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
                obj = new EnemyCosmicDrone();
            }
            base.Read(reader, ref obj);
            EnemyCosmicDrone objAsEnemyCosmicDrone = (EnemyCosmicDrone)obj;
            // The enum is stored as a 4-byte int. The cast does not check the value, so any int in
            // the stream is accepted as a MovementType.
            objAsEnemyCosmicDrone.MoveType = (Paris.Game.Actor.EnemyCosmicDrone.MovementType)reader.ReadInt32();
            // Read through the content manager, matching the Save call in Write.
            objAsEnemyCosmicDrone.SpawnAnim = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader);
            objAsEnemyCosmicDrone.TimeLimit = reader.ReadSingle();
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
            EnemyCosmicDrone objAsEnemyCosmicDrone = (EnemyCosmicDrone)obj;
            // Stored as its underlying int, matching the ReadInt32 cast in Read.
            writer.Write((int)objAsEnemyCosmicDrone.MoveType);
            Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Save(writer, objAsEnemyCosmicDrone.SpawnAnim, null);
            writer.Write(objAsEnemyCosmicDrone.TimeLimit);
        }

        /// <summary>
        /// Gets a list of dependent serializers for this object.
        /// </summary>
        /// <param name="obj">The object to examine.</param>
        /// <returns>The list of dependent serializers.</returns>
        public override List<string> GetDependencies(object obj)
        {
            EnemyCosmicDrone objAsEnemyCosmicDrone = (EnemyCosmicDrone)obj;
            List<string> result = base.GetDependencies(obj);
            result.Add(typeof(EnemyCosmicDroneReadWriter).AssemblyQualifiedName);
            // The MovementType enum is listed as a dependency because its int values are stored in
            // the stream.
            result.Add(typeof(Paris.Game.Actor.EnemyCosmicDrone.MovementType).AssemblyQualifiedName);
            return result;
        }
    }
}
