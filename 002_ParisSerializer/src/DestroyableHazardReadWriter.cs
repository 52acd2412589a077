/*
 * Copies a destroyable hazard to and from a binary stream, on top of the hazard read-writer's
 * fields. After the base, both directions handle two sound IDs through the shared content manager,
 * a hit-point count and a depth range, in one order. Read and Write must stay in step, because
 * nothing in the stream marks where a field starts. GetDependencies adds this read-writer's type
 * name to the base list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Paris.Game.Actor;
using System.IO;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
    public class DestroyableHazardReadWriter : HazardReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(DestroyableHazard).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return -473094385; }
        }
        /// <summary>
        /// Reuses a given instance, or creates a destroyable hazard when obj is null.
        /// </summary>
        public override void Read(BinaryReader reader, ref Object obj)
        {
            //If the object's being deserialised for the first time we must create the object.
            if ( obj == null )
            {
                obj = new DestroyableHazard();
            }
            
            base.Read(reader, ref obj );
            DestroyableHazard data = ( DestroyableHazard ) ( obj );
            // Sound IDs are read by the shared content manager in the order DeathSound, then
            // HurtSound, the same order in which Write saves them.
            data.DeathSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader );
            data.HurtSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader );
            // MaxHP is a 4-byte int, read as written.
            data.MaxHP = reader.ReadInt32();
            // VulnerabilityBoxDepth is rebuilt from two floats, first Min and then Max.
            float _local1 = reader.ReadSingle();
            float _local2 = reader.ReadSingle();
            data.VulnerabilityBoxDepth = new Paris.Engine.Types.Range(_local1, _local2);
        }

        public override void Write(BinaryWriter writer, Object obj, bool writeType)
        {
        base.Write(writer, obj, writeType);
        DestroyableHazard data = ( DestroyableHazard ) ( obj );
            BinaryContentManager.Singleton.Save(writer, data.DeathSound, null);
            BinaryContentManager.Singleton.Save(writer, data.HurtSound, null);
            writer.Write(data.MaxHP);
            // Min is written before Max, so that Read passes them to the Range constructor in that
            // order.
            writer.Write(data.VulnerabilityBoxDepth.Min);
            writer.Write(data.VulnerabilityBoxDepth.Max);
        }

        public override List<string> GetDependencies(Object obj)
        {
            DestroyableHazard data = ( DestroyableHazard ) ( obj );
        List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(DestroyableHazardReadWriter).AssemblyQualifiedName);
            return dependencies;
        }

    }
}
