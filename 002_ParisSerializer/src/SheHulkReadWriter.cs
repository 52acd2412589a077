/*
 * Copies a She-Hulk player to and from a binary stream, on top of the player read-writer's fields.
 * After the base, both directions handle two ints with a float between them, and GetDependencies
 * adds this read-writer's type name to the base list.
 */
using System;
using System.Collections.Generic;
using Paris.Game.Actor;
using System.IO;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
    public class SheHulkReadWriter : PlayerReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(SheHulk).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return 1156534094; }
        }
        /// <summary>
        /// Reuses the given instance, or creates a She-Hulk when obj is null.
        /// </summary>
        public override void Read(BinaryReader reader, ref Object obj)
        {
            //If the object's being deserialised for the first time we must create the object.
            if ( obj == null )
            {
                obj = new SheHulk();
            }
            
            base.Read(reader, ref obj );
            SheHulk data = ( SheHulk ) ( obj );
            // The order is int, float, int: AchievementComboRequirement, then
            // PassiveMeleeAdditionalDamage, then PassiveMeleeCount, 12 bytes in all.
            data.AchievementComboRequirement = reader.ReadInt32();
            data.PassiveMeleeAdditionalDamage = reader.ReadSingle(); 
            data.PassiveMeleeCount = reader.ReadInt32();
        }

        public override void Write(BinaryWriter writer, Object obj, bool writeType)
        {
        base.Write(writer, obj, writeType);
        SheHulk data = ( SheHulk ) ( obj );
            // Each field is written with the overload for its own type, so the widths match Read:
            // 4, 4 and 4 bytes.
            writer.Write(data.AchievementComboRequirement);
            writer.Write(data.PassiveMeleeAdditionalDamage);
            writer.Write(data.PassiveMeleeCount);
        }

        public override List<string> GetDependencies(Object obj)
        {
            SheHulk data = ( SheHulk ) ( obj );
        List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(SheHulkReadWriter).AssemblyQualifiedName);
            return dependencies;
        }

    }
}
