/*
 * Converts a StaticHazard between object and binary form on top of the animated game object
 * reader-writer. It is also the base for ThrowerHazardReadWriter, which appends its fields after
 * these. After the base fields, it stores a flag, an attack ID, two timing floats, a looping
 * sound, the target enum as a 32-bit integer, a palette and nine animation IDs, most of them
 * through BinaryContentManager. Read and Write list them in the same order. GetDependencies adds
 * this class's name and AttackTargetType.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Paris.Engine.Graphics.Animations;
using Paris.Engine.Audio;
using Paris.Game.Attacks;
using Paris.Game.Actor;
using Paris.Game.Damage;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
    public class StaticHazardReadWriter : AnimatedGameObjectReadWriter
    {
        public override String LinkedClass()
        {
            return typeof(StaticHazard).AssemblyQualifiedName;
        }
        public override int VERSION
        {
            get
            {
                return 1052637027;
            }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            // ThrowerHazardReadWriter creates a ThrowerHazard before calling this, so when reached
            // from there obj is already set and no StaticHazard is created.
            if (obj == null)
                obj = new StaticHazard();
            
            base.Read(reader,ref obj);
            StaticHazard lobj = (StaticHazard)obj;
            lobj.AlwaysHurt = reader.ReadBoolean();
            // Every value read through the manager is cast to its specific ID type, and the cast
            // throws if the returned value is of another type.
            lobj.Attack = (AttackID)BinaryContentManager.Singleton.Read(reader);
            lobj.AttackAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            lobj.AttackDelay = reader.ReadSingle();
            lobj.AttackDuration = reader.ReadSingle();
            lobj.AttackSoundLoop = (SoundID)BinaryContentManager.Singleton.Read(reader);
            // This is the only enum here; it is stored as its int value and listed in
            // GetDependencies.
            lobj.AttackTargets = (AttackTargetType)reader.ReadInt32();
            lobj.DefaultPalette = (AnimationTextureID)BinaryContentManager.Singleton.Read(reader);
            lobj.IdleAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            // The four overlay animations sit between IdleAnimation and PostAttackAnimation in the
            // stream, and Write keeps the same sequence.
            lobj.OverlayAttackAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            lobj.OverlayIdleAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            lobj.OverlayPostAttackAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            lobj.OverlayPreAttackAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            lobj.PostAttackAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            lobj.PreAttackAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            lobj.WaitingAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
        }

        public override void Write(BinaryWriter writer, Object obj, bool writeType)
        {
            // Base fields go first, then these, then any fields that ThrowerHazardReadWriter
            // writes after this returns.
            base.Write(writer, obj, writeType);

            StaticHazard lobj = (StaticHazard)obj;

            writer.Write(lobj.AlwaysHurt);
            BinaryContentManager.Singleton.Save(writer, lobj.Attack);
            BinaryContentManager.Singleton.Save(writer, lobj.AttackAnimation);
            writer.Write(lobj.AttackDelay);
            writer.Write(lobj.AttackDuration);
            BinaryContentManager.Singleton.Save(writer, lobj.AttackSoundLoop);
            // Cast to int so the value is written as four bytes, matching ReadInt32 in Read.
            writer.Write((int)lobj.AttackTargets);
            BinaryContentManager.Singleton.Save(writer, lobj.DefaultPalette);
            BinaryContentManager.Singleton.Save(writer, lobj.IdleAnimation);
            BinaryContentManager.Singleton.Save(writer, lobj.OverlayAttackAnimation);
            BinaryContentManager.Singleton.Save(writer, lobj.OverlayIdleAnimation);
            BinaryContentManager.Singleton.Save(writer, lobj.OverlayPostAttackAnimation);
            BinaryContentManager.Singleton.Save(writer, lobj.OverlayPreAttackAnimation);
            BinaryContentManager.Singleton.Save(writer, lobj.PostAttackAnimation);
            BinaryContentManager.Singleton.Save(writer, lobj.PreAttackAnimation);
            BinaryContentManager.Singleton.Save(writer, lobj.WaitingAnimation);
        }

        public override List<string> GetDependencies(Object obj)
        {
            StaticHazard lobj = (StaticHazard)obj;
            List<String> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(StaticHazardReadWriter).AssemblyQualifiedName);
            dependencies.Add(typeof(AttackTargetType).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
