/*
 * Copies a sentry statue to and from a binary stream, on top of the 2D actor read-writer's fields.
 * After the base, both directions handle a long run of animation and sound IDs mixed with plain
 * timing, hit-point and flag values, and end with a depth range. The IDs go through the shared
 * content manager, and the plain values go straight through the reader or writer. The stream
 * carries no field names, so the two methods must keep exactly the same order. GetDependencies
 * adds this read-writer's type name to the base list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Paris.Game.Actor;
using System.IO;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
    public class SentryStatueReadWriter : Actor2dReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(SentryStatue).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return -1687140196; }
        }
        /// <summary>
        /// Creates a sentry statue when obj is null, so the base fills that type.
        /// </summary>
        public override void Read(BinaryReader reader, ref Object obj)
        {
            //If the object's being deserialised for the first time we must create the object.
            if ( obj == null )
            {
                obj = new SentryStatue();
            }
            
            // The 2D actor fields come first in the stream, so the base must read them before this
            // type's fields.
            base.Read(reader, ref obj );
            SentryStatue data = ( SentryStatue ) ( obj );
            // Each animation or sound ID is read by the shared content manager and cast to its ID
            // type, and each must use exactly the bytes its Save wrote.
            data.ActivateAnimation = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader );
            data.DeactivateAnimation = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader );
            data.DeactivateSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader );
            // DeactivationTime is a plain float placed between two content-manager IDs, so moving
            // it in either method would shift every read after it.
            data.DeactivationTime = reader.ReadSingle(); 
            data.HurtSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader );
            data.IdleAnimation = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader );
            // MaxHP is a 4-byte int, ResetAfterTimeWithNoHits a float and ShakeOnHurt a
            // single-byte bool, in that order.
            data.MaxHP = reader.ReadInt32();
            data.ReactivateSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader );
            data.ResetAfterTimeWithNoHits = reader.ReadSingle(); 
            data.ShakeOnHurt = reader.ReadBoolean();
            data.TriggerAnimation = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader );
            data.TriggeredSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader );
            // VulnerabilityBoxDepth is rebuilt from two floats, first Min and then Max.
            float _local1 = reader.ReadSingle();
            float _local2 = reader.ReadSingle();
            data.VulnerabilityBoxDepth = new Paris.Engine.Types.Range(_local1, _local2);
        }

        public override void Write(BinaryWriter writer, Object obj, bool writeType)
        {
        // The base writes the 2D actor fields first, and writeType only affects the base.
        base.Write(writer, obj, writeType);
        SentryStatue data = ( SentryStatue ) ( obj );
            BinaryContentManager.Singleton.Save(writer, data.ActivateAnimation, null);
            BinaryContentManager.Singleton.Save(writer, data.DeactivateAnimation, null);
            BinaryContentManager.Singleton.Save(writer, data.DeactivateSound, null);
            writer.Write(data.DeactivationTime);
            BinaryContentManager.Singleton.Save(writer, data.HurtSound, null);
            BinaryContentManager.Singleton.Save(writer, data.IdleAnimation, null);
            writer.Write(data.MaxHP);
            BinaryContentManager.Singleton.Save(writer, data.ReactivateSound, null);
            writer.Write(data.ResetAfterTimeWithNoHits);
            writer.Write(data.ShakeOnHurt);
            BinaryContentManager.Singleton.Save(writer, data.TriggerAnimation, null);
            BinaryContentManager.Singleton.Save(writer, data.TriggeredSound, null);
            // Min is written before Max, which is the order Read passes to the Range constructor.
            writer.Write(data.VulnerabilityBoxDepth.Min);
            writer.Write(data.VulnerabilityBoxDepth.Max);
        }

        /// <summary>
        /// Returns the base list with this read-writer's assembly-qualified name added.
        /// </summary>
        public override List<string> GetDependencies(Object obj)
        {
            SentryStatue data = ( SentryStatue ) ( obj );
        List<string> dependencies = base.GetDependencies(obj);

            dependencies.Add(typeof(SentryStatueReadWriter).AssemblyQualifiedName);
            return dependencies;
        }

    }
}
