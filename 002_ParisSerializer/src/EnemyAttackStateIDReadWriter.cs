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

namespace ParisSerializer
{
    /// <summary>
    /// Defines how to Save and Load BinaryReader and Binary writer.
    /// </summary>
    public class EnemyAttackStateIDReadWriter : CollectionIDStringIndexedReadWriter
    {
        /// <summary>
        /// The full class name that this serializer is used for.
        /// </summary>
        public override string LinkedClass()
        {
            // Registers this writer for EnemyAttackStateID objects.
            return typeof(EnemyAttackStateID).AssemblyQualifiedName;
        }

        /// <summary>
        /// The static version that was used to help ensure save and load with Deltas doesn't cause problems later.
        /// </summary>
        public override int VERSION
        {
            get
            {
                // Opaque layout number for this writer. Keep it paired with the field order below.
                return -1345427714;
            }
        }

        /// <summary>
        /// Reads data from the BinaryReader and then populates the given parameter.
        /// </summary>
        /// <param name="reader">The stream to read from.</param>
        /// <param name="obj">The underlying object to load.</param>
        public override void Read(BinaryReader reader, ref object obj)
        {
            // A new instance is made when the caller passes none, so base.Read and the ID
            // assignment always have a target.
            if (obj == null)
            {
                obj = new EnemyAttackStateID();
            }
            // Base collection data precedes the ID string, matching the order in Write.
            base.Read(reader, ref obj);
            EnemyAttackStateID objAsId = (EnemyAttackStateID)obj;
            // A null ID written as "" loads back as "", never as null.
            objAsId.ID = reader.ReadString();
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
            EnemyAttackStateID objAsId = (EnemyAttackStateID)obj;
            // BinaryWriter.Write(string) throws on null, so a missing ID is stored as an empty
            // string.
            writer.Write(objAsId.ID == null ? "" : objAsId.ID);
        }

        /// <summary>
        /// Gets a list of dependent serializers for this object.
        /// </summary>
        /// <param name="obj">The object to examine.</param>
        /// <returns>The list of dependent serializers.</returns>
        public override List<string> GetDependencies(object obj)
        {
            EnemyAttackStateID objAsId = (EnemyAttackStateID)obj;
            List<string> result = base.GetDependencies(obj);
            // Appends this writer's name to the base list of dependencies.
            result.Add(typeof(EnemyAttackStateIDReadWriter).AssemblyQualifiedName);
            return result;
        }
    }
}
