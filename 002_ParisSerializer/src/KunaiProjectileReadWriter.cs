/*
 * Copies a kunai projectile to and from a binary stream, on top of the shot projectile
 * read-writer's fields. Its only extra field is a derived attack ID, which is handled by the
 * shared content manager in both directions. GetDependencies adds this read-writer's type name to
 * the base list.
 */
using System;
using System.Collections.Generic;
using Paris.Game.Actor;
using System.IO;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
    public class KunaiProjectileReadWriter : ShotProjectileReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(KunaiProjectile).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return 1164092992; }
        }
        /// <summary>
        /// Reuses the given instance, or creates a kunai projectile when obj is null.
        /// </summary>
        public override void Read(BinaryReader reader, ref Object obj)
        {
            //If the object's being deserialised for the first time we must create the object.
            if ( obj == null )
            {
                obj = new KunaiProjectile();
            }
            
            base.Read(reader, ref obj );
            KunaiProjectile data = ( KunaiProjectile ) ( obj );
            // The shared content manager returns an object, and it is cast to the generic attack
            // ID type. It must use exactly the bytes that Save wrote in Write.
            data.DeathAttack = (Paris.Game.System.Attacks.DerivedAttackID<Paris.Game.Attacks.ProjectileAttackStats>)BinaryContentManager.Singleton.Read(reader );
        }

        public override void Write(BinaryWriter writer, Object obj, bool writeType)
        {
        base.Write(writer, obj, writeType);
        KunaiProjectile data = ( KunaiProjectile ) ( obj );
            // DeathAttack is saved after the base fields, which is where Read expects it.
            BinaryContentManager.Singleton.Save(writer, data.DeathAttack, null);
        }

        public override List<string> GetDependencies(Object obj)
        {
            KunaiProjectile data = ( KunaiProjectile ) ( obj );
        List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(KunaiProjectileReadWriter).AssemblyQualifiedName);
            return dependencies;
        }

    }
}
