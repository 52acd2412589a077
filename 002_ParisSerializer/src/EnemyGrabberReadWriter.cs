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
using Paris.Engine.Audio;

namespace ParisSerializer
{
    /// <summary>
    /// Defines how to Save and Load BinaryReader and Binary writer.
    /// </summary>
    public class EnemyGrabberReadWriter : EnemyReadWriter
    {
        /// <summary>
        /// The full class name that this serializer is used for.
        /// </summary>
        public override string LinkedClass()
        {
            // Registers this writer for EnemyGrabber objects.
            return typeof(EnemyGrabber).AssemblyQualifiedName;
        }

        /// <summary>
        /// The static version that was used to help ensure save and load with Deltas doesn't cause problems later.
        /// </summary>
        public override int VERSION
        {
            get
            {
                // Opaque layout number for this writer, kept separate even though this type adds
                // no fields.
                return -1628798682;
            }
        }

        /// <summary>
        /// Reads data from the BinaryReader and then populates the given parameter.
        /// </summary>
        /// <param name="reader">The stream to read from.</param>
        /// <param name="obj">The underlying object to load.</param>
        public override void Read(BinaryReader reader, ref object obj)
        {
            // Creates the object when none is passed, so base.Read fills an EnemyGrabber.
            if (obj == null)
            {
                obj = new EnemyGrabber();
            }
            // All stored data comes from the base Enemy layout. This type adds no bytes of its
            // own.
            base.Read(reader, ref obj);
            // The cast only checks the type. It throws InvalidCastException if obj is not an
            // EnemyGrabber.
            EnemyGrabber objAsEnemyGrabber = (EnemyGrabber)obj;
        }

        /// <summary>
        /// Save the given variables out to the BinaryWriter.
        /// </summary>
        /// <param name="writer">The stream to save.</param>
        /// <param name="obj">The object to save.</param>
        /// <param name="writeType">If set to <c>true</c> write the type in first.</param>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            // Writes only base fields, matching Read.
            base.Write(writer, obj, writeType);
            EnemyGrabber objAsEnemyGrabber = (EnemyGrabber)obj;
        }

        /// <summary>
        /// Gets a list of dependent serializers for this object.
        /// </summary>
        /// <param name="obj">The object to examine.</param>
        /// <returns>The list of dependent serializers.</returns>
        public override List<string> GetDependencies(object obj)
        {
            EnemyGrabber objAsEnemyGrabber = (EnemyGrabber)obj;
            List<string> result = base.GetDependencies(obj);
            // Appends this writer's name to the base list of dependencies.
            result.Add(typeof(EnemyGrabberReadWriter).AssemblyQualifiedName);
            return result;
        }
    }
}
