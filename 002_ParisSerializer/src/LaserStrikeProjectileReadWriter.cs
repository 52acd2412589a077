/*
 * Copies a laser strike projectile to and from a binary stream, on top of the projectile
 * read-writer's fields. After the base, both directions handle one string, the warning marker, and
 * GetDependencies adds this read-writer's type name to the base list.
 */
using System;
using System.Collections.Generic;
using Paris.Game.Actor;
using System.IO;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
    public class LaserStrikeProjectileReadWriter : ProjectileReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(LaserStrikeProjectile).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return 885745523; }
        }
        /// <summary>
        /// Creates a laser strike projectile when obj is null, so the base reads into the right
        /// type.
        /// </summary>
        public override void Read(BinaryReader reader, ref Object obj)
        {
            //If the object's being deserialised for the first time we must create the object.
            if ( obj == null )
            {
                obj = new LaserStrikeProjectile();
            }
            
            base.Read(reader, ref obj );
            LaserStrikeProjectile data = ( LaserStrikeProjectile ) ( obj );
            // Reads the length-prefixed string that BinaryWriter.Write(string) produces.
            data.WarningMarker = reader.ReadString();
        }

        public override void Write(BinaryWriter writer, Object obj, bool writeType)
        {
        base.Write(writer, obj, writeType);
        LaserStrikeProjectile data = ( LaserStrikeProjectile ) ( obj );
            // A null marker is written as an empty string, so after reading, the field holds ""
            // and never null.
            writer.Write(data.WarningMarker == null ? "" : data.WarningMarker);
        }

        public override List<string> GetDependencies(Object obj)
        {
            LaserStrikeProjectile data = ( LaserStrikeProjectile ) ( obj );
        List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(LaserStrikeProjectileReadWriter).AssemblyQualifiedName);
            return dependencies;
        }

    }
}
