/*
 * Copies a sword projectile to and from a binary stream. It adds no fields, so the bytes are only
 * those of the shot projectile read-writer. It makes Read create the right concrete type and
 * registers its own name in GetDependencies.
 */
using System;
using System.Collections.Generic;
using Paris.Game.Actor;
using System.IO;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
    public class SwordProjectileReadWriter : ShotProjectileReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(SwordProjectile).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return 893349439; }
        }
        /// <summary>
        /// When obj is null it becomes a new sword projectile, and the base fills that instance.
        /// </summary>
        public override void Read(BinaryReader reader, ref Object obj)
        {
            //If the object's being deserialised for the first time we must create the object.
            if ( obj == null )
            {
                obj = new SwordProjectile();
            }
            
            base.Read(reader, ref obj );
            // The cast after the base read throws InvalidCastException if obj is not a sword
            // projectile.
            SwordProjectile data = ( SwordProjectile ) ( obj );
        }

        public override void Write(BinaryWriter writer, Object obj, bool writeType)
        {
        // Only the base fields are written, which matches Read reading nothing more.
        base.Write(writer, obj, writeType);
        SwordProjectile data = ( SwordProjectile ) ( obj );
        }

        /// <summary>
        /// Returns the base list with this read-writer's assembly-qualified name added.
        /// </summary>
        public override List<string> GetDependencies(Object obj)
        {
            SwordProjectile data = ( SwordProjectile ) ( obj );
        List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(SwordProjectileReadWriter).AssemblyQualifiedName);
            return dependencies;
        }

    }
}
