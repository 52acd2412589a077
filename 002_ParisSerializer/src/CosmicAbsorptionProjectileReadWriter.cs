/*
 * Copies a cosmic absorption projectile to and from a binary stream, on top of the shot projectile
 * read-writer's fields. Both directions run the base first, then handle a particle effect path and
 * a three-float mouth offset in a matching order. GetDependencies adds this read-writer's type
 * name to the base list.
 */
using System;
using System.Collections.Generic;
using Paris.Game.Actor;
using System.IO;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
    public class CosmicAbsorptionProjectileReadWriter : ShotProjectileReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(CosmicAbsorptionProjectile).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return 1896782527; }
        }
        /// <summary>
        /// Creates a projectile when obj is null; otherwise the bytes are read into the existing
        /// instance.
        /// </summary>
        public override void Read(BinaryReader reader, ref Object obj)
        {
            //If the object's being deserialised for the first time we must create the object.
            if ( obj == null )
            {
                obj = new CosmicAbsorptionProjectile();
            }
            
            // The base reads the shot projectile fields first, because Write puts them ahead of
            // this type's fields.
            base.Read(reader, ref obj );
            CosmicAbsorptionProjectile data = ( CosmicAbsorptionProjectile ) ( obj );
            // Reads a length-prefixed string, which is what BinaryWriter.Write(string) writes.
            data.AbsorptionParticleFXPath = reader.ReadString();
            // The three floats become GalactusMouthOffset in the order X, Y, Z, 12 bytes in total.
            float _local1 = reader.ReadSingle();
            float _local2 = reader.ReadSingle();
            float _local3 = reader.ReadSingle();
            data.GalactusMouthOffset = new Microsoft.Xna.Framework.Vector3(_local1, _local2, _local3);
        }

        public override void Write(BinaryWriter writer, Object obj, bool writeType)
        {
        base.Write(writer, obj, writeType);
        CosmicAbsorptionProjectile data = ( CosmicAbsorptionProjectile ) ( obj );
            // A null path is stored as an empty string, so reading it back gives "" instead of
            // null.
            writer.Write(data.AbsorptionParticleFXPath == null ? "" : data.AbsorptionParticleFXPath);
            writer.Write(data.GalactusMouthOffset.X);
            writer.Write(data.GalactusMouthOffset.Y);
            writer.Write(data.GalactusMouthOffset.Z);
        }

        public override List<string> GetDependencies(Object obj)
        {
            CosmicAbsorptionProjectile data = ( CosmicAbsorptionProjectile ) ( obj );
        List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(CosmicAbsorptionProjectileReadWriter).AssemblyQualifiedName);
            return dependencies;
        }

    }
}
