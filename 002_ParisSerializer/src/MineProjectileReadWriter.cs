/*
 * Copies a mine projectile to and from a binary stream. It adds no fields, so the bytes are only
 * those of the shot projectile read-writer. It exists to create the right concrete type on read
 * and to register its own name in GetDependencies.
 */
using System;
using System.Collections.Generic;
using Paris.Game.Actor;
using System.IO;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
    public class MineProjectileReadWriter : ShotProjectileReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(MineProjectile).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return 1226459798; }
        }
        /// <summary>
        /// A null obj is replaced with a new mine projectile before the base fills it.
        /// </summary>
        public override void Read(BinaryReader reader, ref Object obj)
        {
            //If the object's being deserialised for the first time we must create the object.
            if ( obj == null )
            {
                obj = new MineProjectile();
            }
            
            base.Read(reader, ref obj );
            // Only the cast follows the base read, and it throws InvalidCastException if obj is
            // not a mine projectile.
            MineProjectile data = ( MineProjectile ) ( obj );
        }

        public override void Write(BinaryWriter writer, Object obj, bool writeType)
        {
        // Nothing is written after the base fields, which matches Read reading nothing after them.
        base.Write(writer, obj, writeType);
        MineProjectile data = ( MineProjectile ) ( obj );
        }

        public override List<string> GetDependencies(Object obj)
        {
            MineProjectile data = ( MineProjectile ) ( obj );
        List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(MineProjectileReadWriter).AssemblyQualifiedName);
            return dependencies;
        }

    }
}
