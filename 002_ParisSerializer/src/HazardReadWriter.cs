/*
 * Converts a Hazard actor between object and binary form on top of the Actor2d reader-writer.
 * After the base fields, Read and Write walk the same long field list in the same order. The
 * stream has no field tags, so any field added, removed or moved in one method must be mirrored in
 * the other, or every later value is misread. Fields use four encodings: raw BinaryWriter
 * primitives, length-prefixed strings, enum values as 32-bit integers, and resource IDs handed to
 * BinaryContentManager. GetDependencies adds this class's name and the AttackTargetType enum that
 * is written as an integer.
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
    public class HazardReadWriter : Actor2dReadWriter
    {
        public override String LinkedClass()
        {
            return typeof(Hazard).AssemblyQualifiedName;
        }
        public override int VERSION
        {
            get
            {
                return -371751599;
            }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            // A fresh Hazard is created only when the caller passes none; otherwise the supplied
            // object is filled in place.
            if (obj == null)
                obj = new Hazard();
            
            base.Read(reader,ref obj);
            Hazard lobj = (Hazard)obj;
            // Each value read through the manager is cast back to its specific ID type, and the
            // cast throws when the manager returns a value of another type.
            lobj.ActiveAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            // ReadString reads a length-prefixed string. Write stores null as an empty string, so
            // a null path comes back as an empty string, not null.
            lobj.ActiveFXPath = reader.ReadString();
            lobj.Attack = (AttackID)BinaryContentManager.Singleton.Read(reader);
            lobj.AttackRadius = reader.ReadSingle();
            // Vectors are stored as their components in X, Y, Z order, twelve bytes in all, and
            // are rebuilt into a new Vector3 below.
            float AttackRadiusOffsetTempx = reader.ReadSingle();
            float AttackRadiusOffsetTempy = reader.ReadSingle();
            float AttackRadiusOffsetTempz = reader.ReadSingle();

            lobj.AttackRadiusOffset = new Microsoft.Xna.Framework.Vector3(AttackRadiusOffsetTempx, AttackRadiusOffsetTempy, AttackRadiusOffsetTempz);
            lobj.AttackRadiusPlayer = reader.ReadSingle();
            // Enums are stored as their int value, and the cast accepts any int, including one
            // that matches no named member.
            lobj.AttackTargets = (AttackTargetType)reader.ReadInt32();
            lobj.BlinkOnDeath = reader.ReadBoolean();
            lobj.BlobAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            lobj.BlockWaveCompletion = reader.ReadBoolean();
            lobj.BlockWaveCompletionNonAutoScroll = reader.ReadBoolean();
            lobj.DeathAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            lobj.DeathFXPath = reader.ReadString();
            // DefaultPalette is an AnimationTextureID, not an AnimationID, even though it is read
            // through the same manager call.
            lobj.DefaultPalette = (AnimationTextureID)BinaryContentManager.Singleton.Read(reader);
            lobj.DespawnAfterDeath = reader.ReadBoolean();
            lobj.DieOnAnimatorFinished = reader.ReadBoolean();
            lobj.DieOnHitTarget = reader.ReadBoolean();
            lobj.DieOnHitTargetDelay = reader.ReadSingle();
            lobj.EditorAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            lobj.HasShadow = reader.ReadBoolean();
            lobj.HitTargetSound = (SoundID)BinaryContentManager.Singleton.Read(reader);
            lobj.IgnoreAutoScroll = reader.ReadBoolean();
            lobj.IsMultihit = reader.ReadBoolean();
            lobj.LoopSound = (SoundID)BinaryContentManager.Singleton.Read(reader);
            lobj.OffAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            lobj.OffTimer = reader.ReadSingle();
            lobj.OffTimerInitial = reader.ReadSingle();
            lobj.OnTimer = reader.ReadSingle();
            lobj.PlayWarningInAutoscroll = reader.ReadBoolean();
            lobj.PlayWarningIncomingSide = reader.ReadBoolean();
            lobj.SpinOffAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            lobj.SpinOnAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            lobj.StopAnimationForBlinkOnDeath = reader.ReadBoolean();
            lobj.SurvivalEnabledOutsideArena = reader.ReadBoolean();
            // Same X, Y, Z layout as AttackRadiusOffset.
            float TeleportOffsetTempx = reader.ReadSingle();
            float TeleportOffsetTempy = reader.ReadSingle();
            float TeleportOffsetTempz = reader.ReadSingle();

            lobj.TeleportOffset = new Microsoft.Xna.Framework.Vector3(TeleportOffsetTempx, TeleportOffsetTempy, TeleportOffsetTempz);
            lobj.TeleportTargetOnHit = reader.ReadBoolean();
            lobj.TimeLimit = reader.ReadSingle();
            lobj.UsePreemptiveWarning = reader.ReadBoolean();
            lobj.WaitForAnimationFinishForBlinkOnDeath = reader.ReadBoolean();
            lobj.WaitingAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
            lobj.WarningDuration = reader.ReadSingle();
            // WarningOffset is a Vector2, so only X and Y are stored, eight bytes, unlike the
            // three-component offsets above.
            float WarningOffsetTempx = reader.ReadSingle();
            float WarningOffsetTempy = reader.ReadSingle();

            lobj.WarningOffset = new Microsoft.Xna.Framework.Vector2(WarningOffsetTempx, WarningOffsetTempy);
        }

        public override void Write(BinaryWriter writer, Object obj, bool writeType)
        {
            // The base fields must come first because Read calls base.Read before reading anything
            // of its own.
            base.Write(writer, obj, writeType);

            Hazard lobj = (Hazard)obj;

            BinaryContentManager.Singleton.Save(writer, lobj.ActiveAnimation);
            // Null paths become empty strings because BinaryWriter.Write(string) throws on null.
            writer.Write(lobj.ActiveFXPath == null ? "" : lobj.ActiveFXPath);
            BinaryContentManager.Singleton.Save(writer, lobj.Attack);
            writer.Write(lobj.AttackRadius);
            // Components are written one float at a time, in the order Read expects them.
            writer.Write(lobj.AttackRadiusOffset.X);
            writer.Write(lobj.AttackRadiusOffset.Y);
            writer.Write(lobj.AttackRadiusOffset.Z);
            writer.Write(lobj.AttackRadiusPlayer);
            // Written as an int to match the ReadInt32 and cast in Read.
            writer.Write((int)lobj.AttackTargets);
            writer.Write(lobj.BlinkOnDeath);
            BinaryContentManager.Singleton.Save(writer, lobj.BlobAnimation);
            writer.Write(lobj.BlockWaveCompletion);
            writer.Write(lobj.BlockWaveCompletionNonAutoScroll);
            BinaryContentManager.Singleton.Save(writer, lobj.DeathAnimation);
            writer.Write(lobj.DeathFXPath == null ? "" : lobj.DeathFXPath);
            BinaryContentManager.Singleton.Save(writer, lobj.DefaultPalette);
            writer.Write(lobj.DespawnAfterDeath);
            writer.Write(lobj.DieOnAnimatorFinished);
            writer.Write(lobj.DieOnHitTarget);
            writer.Write(lobj.DieOnHitTargetDelay);
            BinaryContentManager.Singleton.Save(writer, lobj.EditorAnimation);
            writer.Write(lobj.HasShadow);
            BinaryContentManager.Singleton.Save(writer, lobj.HitTargetSound);
            writer.Write(lobj.IgnoreAutoScroll);
            writer.Write(lobj.IsMultihit);
            BinaryContentManager.Singleton.Save(writer, lobj.LoopSound);
            BinaryContentManager.Singleton.Save(writer, lobj.OffAnimation);
            writer.Write(lobj.OffTimer);
            writer.Write(lobj.OffTimerInitial);
            writer.Write(lobj.OnTimer);
            writer.Write(lobj.PlayWarningInAutoscroll);
            writer.Write(lobj.PlayWarningIncomingSide);
            BinaryContentManager.Singleton.Save(writer, lobj.SpinOffAnimation);
            BinaryContentManager.Singleton.Save(writer, lobj.SpinOnAnimation);
            writer.Write(lobj.StopAnimationForBlinkOnDeath);
            writer.Write(lobj.SurvivalEnabledOutsideArena);
            writer.Write(lobj.TeleportOffset.X);
            writer.Write(lobj.TeleportOffset.Y);
            writer.Write(lobj.TeleportOffset.Z);
            writer.Write(lobj.TeleportTargetOnHit);
            writer.Write(lobj.TimeLimit);
            writer.Write(lobj.UsePreemptiveWarning);
            writer.Write(lobj.WaitForAnimationFinishForBlinkOnDeath);
            BinaryContentManager.Singleton.Save(writer, lobj.WaitingAnimation);
            writer.Write(lobj.WarningDuration);
            // This is the last field of the layout, so anything added after it must also be read
            // after WarningOffset.
            writer.Write(lobj.WarningOffset.X);
            writer.Write(lobj.WarningOffset.Y);
        }

        public override List<string> GetDependencies(Object obj)
        {
            Hazard lobj = (Hazard)obj;
            List<String> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(HazardReadWriter).AssemblyQualifiedName);
            // The enum type that is written as an integer above is listed next to this
            // reader-writer's own name.
            dependencies.Add(typeof(AttackTargetType).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
