/*
 * Copies a cosmic absorption hazard to and from a binary stream, on top of the hazard
 * read-writer's fields. Both directions run the base first and then handle a particle effect path
 * string and a three-float mouth offset, in the same order. GetDependencies adds this
 * read-writer's type name to the base list.
 */
using System;
using System.Collections.Generic;
using Paris.Game.Actor;
using System.IO;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
    public class CosmicAbsorptionHazardReadWriter : HazardReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(CosmicAbsorptionHazard).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return 1896782527; }
        }
        /// <summary>
        /// Reuses a passed-in instance, or creates a hazard when obj is null, before any bytes are
        /// read.
        /// </summary>
        public override void Read(BinaryReader reader, ref Object obj)
        {
            //If the object's being deserialised for the first time we must create the object.
            if ( obj == null )
            {
                obj = new CosmicAbsorptionHazard();
            }
            
            // Base fields come first in the stream, so the base must read them before this type's
            // fields can be found.
            base.Read(reader, ref obj );
            CosmicAbsorptionHazard data = ( CosmicAbsorptionHazard ) ( obj );
            // Reads the length-prefixed string that BinaryWriter.Write(string) produces in Write.
            data.AbsorptionParticleFXPath = reader.ReadString();
            // GalactusMouthOffset is rebuilt from three floats read in the order X, Y, Z.
            float _local1 = reader.ReadSingle();
            float _local2 = reader.ReadSingle();
            float _local3 = reader.ReadSingle();
            data.GalactusMouthOffset = new Microsoft.Xna.Framework.Vector3(_local1, _local2, _local3);
        }

        public override void Write(BinaryWriter writer, Object obj, bool writeType)
        {
        base.Write(writer, obj, writeType);
        CosmicAbsorptionHazard data = ( CosmicAbsorptionHazard ) ( obj );
            // A null path is written as an empty string, so after a round trip the field holds ""
            // instead of null.
            writer.Write(data.AbsorptionParticleFXPath == null ? "" : data.AbsorptionParticleFXPath);
            writer.Write(data.GalactusMouthOffset.X);
            writer.Write(data.GalactusMouthOffset.Y);
            writer.Write(data.GalactusMouthOffset.Z);
        }

        public override List<string> GetDependencies(Object obj)
        {
            CosmicAbsorptionHazard data = ( CosmicAbsorptionHazard ) ( obj );
        List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(CosmicAbsorptionHazardReadWriter).AssemblyQualifiedName);
            return dependencies;
        }

    }
}
