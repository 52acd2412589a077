/*
 * Copies a debris projectile to and from a binary stream. It adds no fields of its own, so the
 * stream holds only what the throwable projectile read-writer writes. It still creates the right
 * concrete type on read and registers its own name in GetDependencies.
 */
using System;
using System.Collections.Generic;
using Paris.Game.Actor;
using System.IO;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
    public class DebrisProjectileReadWriter : ThrowableProjectileReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(DebrisProjectile).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return -2064946377; }
        }
        /// <summary>
        /// When obj is null it is set to a new debris projectile, so the base fills that type and
        /// not one of its own.
        /// </summary>
        public override void Read(BinaryReader reader, ref Object obj)
        {
            //If the object's being deserialised for the first time we must create the object.
            if ( obj == null )
            {
                obj = new DebrisProjectile();
            }
            
            base.Read(reader, ref obj );
            // The cast is the only step after the base, and it throws InvalidCastException if the
            // base left obj as some other type.
            DebrisProjectile data = ( DebrisProjectile ) ( obj );
        }

        public override void Write(BinaryWriter writer, Object obj, bool writeType)
        {
        // Writes nothing beyond the base fields, which keeps Read and Write in step with no extra
        // bytes.
        base.Write(writer, obj, writeType);
        DebrisProjectile data = ( DebrisProjectile ) ( obj );
        }

        /// <summary>
        /// Returns the base list with this read-writer's assembly-qualified name added.
        /// </summary>
        public override List<string> GetDependencies(Object obj)
        {
            DebrisProjectile data = ( DebrisProjectile ) ( obj );
        List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(DebrisProjectileReadWriter).AssemblyQualifiedName);
            return dependencies;
        }

    }
}
