/*
 * Binary read and write handlers for the MasterMold boss actor and its head and hand parts, each
 * tied to its game class through LinkedClass and layered over a base handler. Read and Write first
 * hand off to the base handler, then move the class's own fields in one fixed sequence, so the
 * byte stream carries no field names and the two methods must stay in step field for field.
 * Numbers and enums go straight through BinaryReader and BinaryWriter, compound values are split
 * into their components, and animation, sound, attack and render-priority IDs go through the
 * shared BinaryContentManager singleton. GetDependencies extends the base list with the type names
 * each handler relies on.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.BinaryContent;
using Paris.Engine.Graphics;
using Paris.Game;
using Paris.Game.System;
using Paris.Engine.Scene;
using Paris.Game.System;
using Paris.Game.Actor;
using Paris.Game.Attacks;
using Paris.Game.Data;
using Paris.Engine.Audio;
using Paris.Engine.Types;
using Paris.Game.Effects;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Helper;

namespace ParisSerializer
{
    /// <summary>
    /// Handler for MasterMold; because it extends BossReadWriter, the boss-level fields sit in the
    /// stream before every field handled here.
    /// </summary>
    public class MasterMoldReadWriter : BossReadWriter
    {
        /// <summary>
        /// The returned name includes the assembly, so the link changes if MasterMold is renamed or
        /// moved to another assembly.
        /// </summary>
        public override string LinkedClass()
        {
            return typeof(Paris.Game.Actor.MasterMold).AssemblyQualifiedName;
        }

        /// <summary>
        /// Fixed constant reported for this handler; nothing in this class updates it when the
        /// field list below changes.
        /// </summary>
        public override int VERSION
        {
            get
            {
                return -796340351;
            }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            // With no instance passed in, a fresh MasterMold is created first, so base.Read fills
            // the same object whose own fields are set below; a caller-supplied instance is reused
            // and its fields overwritten.
            if(obj == null)
                obj = new Paris.Game.Actor.MasterMold();
            // Base fields come first, matching Write, which saves the base fields before any
            // MasterMold field.
            base.Read(reader, ref obj);
            Paris.Game.Actor.MasterMold f = (Paris.Game.Actor.MasterMold)obj;
            // ID values come back from the content manager as objects and are cast; the cast fails
            // at runtime if the stored value is not that ID type, so each such read must pair with
            // a Save at the same position in Write.
            f.ArmAnim = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader);
            f.BackgroundMovementRatio = reader.ReadSingle();
            f.BackUpDuration = reader.ReadSingle();
            // Enums travel as their Int32 value; the cast back does no range check, so a number
            // with no matching EasingType member still loads as that raw value.
            f.BackUpEasing = (Paris.Engine.Helper.EasingType)reader.ReadInt32();
            f.BackUpPositionZ = reader.ReadSingle();
            {
            // A Color takes four bytes in R, G, B, A order; for example R=255, G=128, B=0, A=255
            // is stored as FF 80 00 FF and rebuilt here by passing the bytes as ints in the same
            // order.
            byte i = reader.ReadByte();
            byte j = reader.ReadByte();
            byte k = reader.ReadByte();
            byte l = reader.ReadByte();
            f.BodyRetreatColor = new Microsoft.Xna.Framework.Color((int)i, (int)j, (int)k, (int)l);
            }
            f.BodyRetreatDuration = reader.ReadSingle();
            f.BodyRetreatEasing = (Paris.Engine.Helper.EasingType)reader.ReadInt32();
            f.DoorCloseAnim = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader);
            f.DoorOpenAnim = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader);
            // Strings are length-prefixed by BinaryWriter; because Write turns a null into an
            // empty string, a null field reads back as an empty string, not null.
            f.EyeAnticFX = reader.ReadString();
            f.FistStompSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
            f.ForeArmDistanceRatio = reader.ReadSingle();
            f.HandAnim = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader);
            {
            // A Range is stored as Min then Max, two 4-byte floats passed to the constructor in
            // that order; for example Min=-8, Max=8 comes back as Range(-8, 8).
            float i = reader.ReadSingle();
            float j = reader.ReadSingle();
            f.HandAttackBoxDepth = new Paris.Engine.Types.Range(i, j);
            }
            f.HandBreakIconFX = reader.ReadString();
            f.HandBreakIconHeight = reader.ReadSingle();
            {
            float i = reader.ReadSingle();
            float j = reader.ReadSingle();
            f.HandCenterSpriteXRange = new Paris.Engine.Types.Range(i, j);
            }
            {
            float i = reader.ReadSingle();
            float j = reader.ReadSingle();
            f.HandCenterSpriteZRange = new Paris.Engine.Types.Range(i, j);
            }
            f.HandIdleOffsetXFromCenter = reader.ReadSingle();
            f.HandImpactFX = reader.ReadString();
            // Hit-point values are 4-byte ints, matching the int overload Write picks for these
            // properties.
            f.HandMaxHP = reader.ReadInt32();
            f.HandMaxHPGainPerAdditionalPlayer = reader.ReadInt32();
            f.HandMaxReinforcedHPGainPerAdditionalPlayer = reader.ReadInt32();
            f.HandPalmBeamAnim = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader);
            f.HandPath = reader.ReadString();
            f.HandReinforcedArmorStartMaxHP = reader.ReadInt32();
            // The render priority is an ID and, like the animation and sound IDs, goes through the
            // content manager rather than as a plain number.
            f.HandRenderPriority = (Paris.Engine.Data.RenderPriorityID)BinaryContentManager.Singleton.Read(reader);
            f.HandRetreatDuration = reader.ReadSingle();
            f.HandRetreatEasing = (Paris.Engine.Helper.EasingType)reader.ReadInt32();
            f.HandStompsAnticHorizontalDuration = reader.ReadSingle();
            f.HandStompsAnticHorizontalEasing = (Paris.Engine.Helper.EasingType)reader.ReadInt32();
            f.HandStompsAnticVerticalDuration = reader.ReadSingle();
            f.HandStompsAnticVerticalEasing = (Paris.Engine.Helper.EasingType)reader.ReadInt32();
            f.HandStompsAttack = (Paris.Game.Data.EnemyAttackID)BinaryContentManager.Singleton.Read(reader);
            f.HandStompsDeliveryDuration = reader.ReadSingle();
            f.HandStompsDeliveryEasing = (Paris.Engine.Helper.EasingType)reader.ReadInt32();
            f.HandStompsHeight = reader.ReadSingle();
            f.HandStompsMaxPosXFromCenter = reader.ReadSingle();
            f.HandStompsRecoveryDuration = reader.ReadSingle();
            f.HandStompsShakeDuration = reader.ReadSingle();
            {
            // Shake intensity is a Vector2 stored as X then Y, eight bytes in all.
            float i = reader.ReadSingle();
            float j = reader.ReadSingle();
            f.HandStompsShakeIntensity = new Microsoft.Xna.Framework.Vector2(i, j);
            }
            {
            float i = reader.ReadSingle();
            float j = reader.ReadSingle();
            f.HandVulnerabilityBoxDepth = new Paris.Engine.Types.Range(i, j);
            }
            f.HeadAnim = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader);
            f.HeadLaserShootAnim = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader);
            {
            byte i = reader.ReadByte();
            byte j = reader.ReadByte();
            byte k = reader.ReadByte();
            byte l = reader.ReadByte();
            f.HeadRetreatColor = new Microsoft.Xna.Framework.Color((int)i, (int)j, (int)k, (int)l);
            }
            f.HeadRetreatDuration = reader.ReadSingle();
            f.HeadRetreatEasing = (Paris.Engine.Helper.EasingType)reader.ReadInt32();
            f.HeadShakeDuration = reader.ReadSingle();
            {
            float i = reader.ReadSingle();
            float j = reader.ReadSingle();
            f.HeadVulnerabilityBoxDepth = new Paris.Engine.Types.Range(i, j);
            }
            f.HurtFistsSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
            {
            byte i = reader.ReadByte();
            byte j = reader.ReadByte();
            byte k = reader.ReadByte();
            byte l = reader.ReadByte();
            f.HurtTintedColor = new Microsoft.Xna.Framework.Color((int)i, (int)j, (int)k, (int)l);
            }
            {
            byte i = reader.ReadByte();
            byte j = reader.ReadByte();
            byte k = reader.ReadByte();
            byte l = reader.ReadByte();
            f.KOFallingColor = new Microsoft.Xna.Framework.Color((int)i, (int)j, (int)k, (int)l);
            }
            f.KOFallingDuration = reader.ReadSingle();
            f.KOFallingZ = reader.ReadSingle();
            f.LaserAttack = (Paris.Game.Data.EnemyAttackID)BinaryContentManager.Singleton.Read(reader);
            f.LaserAttackAnticDelay = reader.ReadSingle();
            f.LaserAttackEnraged = (Paris.Game.Data.EnemyAttackID)BinaryContentManager.Singleton.Read(reader);
            f.LaserAttackHalfAnticDelay = reader.ReadSingle();
            f.LaserAttackRecoveryDelay = reader.ReadSingle();
            // The shot count per side is a 4-byte int, unlike the float delays around it.
            f.LaserAttackShootCountPerSide = reader.ReadInt32();
            f.LaserFXDelayBeforeLaserShoot = reader.ReadSingle();
            f.LaserGroundFX = reader.ReadString();
            f.LaserShootDelay = reader.ReadSingle();
            {
            float i = reader.ReadSingle();
            float j = reader.ReadSingle();
            f.LaserShootXRange = new Paris.Engine.Types.Range(i, j);
            }
            f.PalmBeamAttack = (Paris.Game.Data.EnemyAttackID)BinaryContentManager.Singleton.Read(reader);
            f.PalmBeamGroundFX = reader.ReadString();
            f.PalmBeamGroundFXLockedAnim = reader.ReadString();
            f.PalmBeamGroundFXLockedDuration = reader.ReadSingle();
            f.PalmBeamGroundFXOffsetX = reader.ReadSingle();
            f.PlatformFallSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
            f.PlatformRiseSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
            f.PushDownAnticHorizontalDuration = reader.ReadSingle();
            f.PushDownAnticHorizontalEasing = (Paris.Engine.Helper.EasingType)reader.ReadInt32();
            f.PushDownAnticVerticalDuration = reader.ReadSingle();
            f.PushDownAnticVerticalEasing = (Paris.Engine.Helper.EasingType)reader.ReadInt32();
            f.PushDownBumpAcceleration = reader.ReadSingle();
            f.PushDownBumpSpeed = reader.ReadSingle();
            f.PushDownDeliveryDuration = reader.ReadSingle();
            f.PushDownDeliveryEasing = (Paris.Engine.Helper.EasingType)reader.ReadInt32();
            f.PushDownHandHeightStart = reader.ReadSingle();
            f.PushDownHandPositionXOffset = reader.ReadSingle();
            f.PushDownPositionZ = reader.ReadSingle();
            f.PushDownRecoveryDuration = reader.ReadSingle();
            f.PushDownRecoveryEasing = (Paris.Engine.Helper.EasingType)reader.ReadInt32();
            f.PushDownShakeDuration = reader.ReadSingle();
            {
            float i = reader.ReadSingle();
            float j = reader.ReadSingle();
            f.PushDownShakeIntensity = new Microsoft.Xna.Framework.Vector2(i, j);
            }
            f.PushDownThresholdDamage = reader.ReadInt32();
            f.SentinelFirstSpawnDelay = reader.ReadSingle();
            f.SentinelSpawnAttack = (Paris.Game.Data.EnemyAttackID)BinaryContentManager.Singleton.Read(reader);
            f.SentinelSpawnOpenDuration = reader.ReadSingle();
            f.ShoulderAnim = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader);
            // Last MasterMold field; a new field can go anywhere only if Read and Write put it at
            // the same position, and data saved with the earlier layout no longer lines up after
            // such a change.
            f.UpperArmDistanceRatio = reader.ReadSingle();
        }

        /// <summary>
        /// Mirror of Read: base fields first, then each MasterMold field in the same order and
        /// width that Read consumes; writeType is passed only to the base handler.
        /// </summary>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            // The cast fails at runtime if obj is not a MasterMold, and by then the base fields
            // are already in the stream.
            Paris.Game.Actor.MasterMold f = (Paris.Game.Actor.MasterMold)obj;
            // ID fields go through the content manager so that Read can recover them with its
            // matching content-manager Read call.
            BinaryContentManager.Singleton.Save(writer, f.ArmAnim, null);
            writer.Write(f.BackgroundMovementRatio);
            writer.Write(f.BackUpDuration);
            // Casting to Int32 makes each enum take exactly the four bytes ReadInt32 expects.
            writer.Write((Int32)f.BackUpEasing);
            writer.Write(f.BackUpPositionZ);
            // Color channels are byte properties, so each call writes one byte, in the R, G, B, A
            // order Read reassembles.
            writer.Write(f.BodyRetreatColor.R);
            writer.Write(f.BodyRetreatColor.G);
            writer.Write(f.BodyRetreatColor.B);
            writer.Write(f.BodyRetreatColor.A);
            writer.Write(f.BodyRetreatDuration);
            writer.Write((Int32)f.BodyRetreatEasing);
            BinaryContentManager.Singleton.Save(writer, f.DoorCloseAnim, null);
            BinaryContentManager.Singleton.Save(writer, f.DoorOpenAnim, null);
            // BinaryWriter.Write(string) rejects null, so a null string is swapped for an empty
            // one, which is stored as a single zero length byte.
            writer.Write(f.EyeAnticFX != null ? f.EyeAnticFX : "");
            BinaryContentManager.Singleton.Save(writer, f.FistStompSound, null);
            writer.Write(f.ForeArmDistanceRatio);
            BinaryContentManager.Singleton.Save(writer, f.HandAnim, null);
            // Ranges go out as Min then Max, the order Read passes them to the Range constructor.
            writer.Write(f.HandAttackBoxDepth.Min);
            writer.Write(f.HandAttackBoxDepth.Max);
            writer.Write(f.HandBreakIconFX != null ? f.HandBreakIconFX : "");
            writer.Write(f.HandBreakIconHeight);
            writer.Write(f.HandCenterSpriteXRange.Min);
            writer.Write(f.HandCenterSpriteXRange.Max);
            writer.Write(f.HandCenterSpriteZRange.Min);
            writer.Write(f.HandCenterSpriteZRange.Max);
            writer.Write(f.HandIdleOffsetXFromCenter);
            writer.Write(f.HandImpactFX != null ? f.HandImpactFX : "");
            writer.Write(f.HandMaxHP);
            writer.Write(f.HandMaxHPGainPerAdditionalPlayer);
            writer.Write(f.HandMaxReinforcedHPGainPerAdditionalPlayer);
            BinaryContentManager.Singleton.Save(writer, f.HandPalmBeamAnim, null);
            writer.Write(f.HandPath != null ? f.HandPath : "");
            writer.Write(f.HandReinforcedArmorStartMaxHP);
            BinaryContentManager.Singleton.Save(writer, f.HandRenderPriority, null);
            writer.Write(f.HandRetreatDuration);
            writer.Write((Int32)f.HandRetreatEasing);
            writer.Write(f.HandStompsAnticHorizontalDuration);
            writer.Write((Int32)f.HandStompsAnticHorizontalEasing);
            writer.Write(f.HandStompsAnticVerticalDuration);
            writer.Write((Int32)f.HandStompsAnticVerticalEasing);
            BinaryContentManager.Singleton.Save(writer, f.HandStompsAttack, null);
            writer.Write(f.HandStompsDeliveryDuration);
            writer.Write((Int32)f.HandStompsDeliveryEasing);
            writer.Write(f.HandStompsHeight);
            writer.Write(f.HandStompsMaxPosXFromCenter);
            writer.Write(f.HandStompsRecoveryDuration);
            writer.Write(f.HandStompsShakeDuration);
            // Vector2 components go out as X then Y.
            writer.Write(f.HandStompsShakeIntensity.X);
            writer.Write(f.HandStompsShakeIntensity.Y);
            writer.Write(f.HandVulnerabilityBoxDepth.Min);
            writer.Write(f.HandVulnerabilityBoxDepth.Max);
            BinaryContentManager.Singleton.Save(writer, f.HeadAnim, null);
            BinaryContentManager.Singleton.Save(writer, f.HeadLaserShootAnim, null);
            writer.Write(f.HeadRetreatColor.R);
            writer.Write(f.HeadRetreatColor.G);
            writer.Write(f.HeadRetreatColor.B);
            writer.Write(f.HeadRetreatColor.A);
            writer.Write(f.HeadRetreatDuration);
            writer.Write((Int32)f.HeadRetreatEasing);
            writer.Write(f.HeadShakeDuration);
            writer.Write(f.HeadVulnerabilityBoxDepth.Min);
            writer.Write(f.HeadVulnerabilityBoxDepth.Max);
            BinaryContentManager.Singleton.Save(writer, f.HurtFistsSound, null);
            writer.Write(f.HurtTintedColor.R);
            writer.Write(f.HurtTintedColor.G);
            writer.Write(f.HurtTintedColor.B);
            writer.Write(f.HurtTintedColor.A);
            writer.Write(f.KOFallingColor.R);
            writer.Write(f.KOFallingColor.G);
            writer.Write(f.KOFallingColor.B);
            writer.Write(f.KOFallingColor.A);
            writer.Write(f.KOFallingDuration);
            writer.Write(f.KOFallingZ);
            BinaryContentManager.Singleton.Save(writer, f.LaserAttack, null);
            writer.Write(f.LaserAttackAnticDelay);
            BinaryContentManager.Singleton.Save(writer, f.LaserAttackEnraged, null);
            writer.Write(f.LaserAttackHalfAnticDelay);
            writer.Write(f.LaserAttackRecoveryDelay);
            // Written with the int overload, four bytes, to match ReadInt32 in Read.
            writer.Write(f.LaserAttackShootCountPerSide);
            writer.Write(f.LaserFXDelayBeforeLaserShoot);
            writer.Write(f.LaserGroundFX != null ? f.LaserGroundFX : "");
            writer.Write(f.LaserShootDelay);
            writer.Write(f.LaserShootXRange.Min);
            writer.Write(f.LaserShootXRange.Max);
            BinaryContentManager.Singleton.Save(writer, f.PalmBeamAttack, null);
            writer.Write(f.PalmBeamGroundFX != null ? f.PalmBeamGroundFX : "");
            writer.Write(f.PalmBeamGroundFXLockedAnim != null ? f.PalmBeamGroundFXLockedAnim : "");
            writer.Write(f.PalmBeamGroundFXLockedDuration);
            writer.Write(f.PalmBeamGroundFXOffsetX);
            BinaryContentManager.Singleton.Save(writer, f.PlatformFallSound, null);
            BinaryContentManager.Singleton.Save(writer, f.PlatformRiseSound, null);
            writer.Write(f.PushDownAnticHorizontalDuration);
            writer.Write((Int32)f.PushDownAnticHorizontalEasing);
            writer.Write(f.PushDownAnticVerticalDuration);
            writer.Write((Int32)f.PushDownAnticVerticalEasing);
            writer.Write(f.PushDownBumpAcceleration);
            writer.Write(f.PushDownBumpSpeed);
            writer.Write(f.PushDownDeliveryDuration);
            writer.Write((Int32)f.PushDownDeliveryEasing);
            writer.Write(f.PushDownHandHeightStart);
            writer.Write(f.PushDownHandPositionXOffset);
            writer.Write(f.PushDownPositionZ);
            writer.Write(f.PushDownRecoveryDuration);
            writer.Write((Int32)f.PushDownRecoveryEasing);
            writer.Write(f.PushDownShakeDuration);
            writer.Write(f.PushDownShakeIntensity.X);
            writer.Write(f.PushDownShakeIntensity.Y);
            writer.Write(f.PushDownThresholdDamage);
            writer.Write(f.SentinelFirstSpawnDelay);
            BinaryContentManager.Singleton.Save(writer, f.SentinelSpawnAttack, null);
            writer.Write(f.SentinelSpawnOpenDuration);
            BinaryContentManager.Singleton.Save(writer, f.ShoulderAnim, null);
            // Must remain the final write while it is the final read in Read.
            writer.Write(f.UpperArmDistanceRatio);
        }

        /// <summary>
        /// Starts from the base handler's list and appends this handler's own type name and
        /// EasingType, the enum whose values this handler stores as raw ints.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            Paris.Game.Actor.MasterMold t = (Paris.Game.Actor.MasterMold)obj;
            List<string> l = base.GetDependencies(obj);
            l.Add(typeof(MasterMoldReadWriter).AssemblyQualifiedName);
            l.Add(typeof(Paris.Engine.Helper.EasingType).AssemblyQualifiedName);
            return l;
        }
    }

    /// <summary>
    /// Handler for MasterMoldHead that adds no fields of its own: its stream content is exactly
    /// what AnimatedGameObjectReadWriter reads and writes.
    /// </summary>
    public class MasterMoldHeadReadWriter : AnimatedGameObjectReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.Actor.MasterMoldHead).AssemblyQualifiedName;
        }

        /// <summary>
        /// Fixed constant reported for this handler, separate from the MasterMold one.
        /// </summary>
        public override int VERSION
        {
            get
            {
                return 1757046935;
            }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            // Same creation rule as the MasterMold handler: a new MasterMoldHead is made only when
            // no instance is supplied, so base.Read has a typed object to fill.
            if(obj == null)
                obj = new Paris.Game.Actor.MasterMoldHead();
            base.Read(reader, ref obj);
            Paris.Game.Actor.MasterMoldHead f = (Paris.Game.Actor.MasterMoldHead)obj;
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            // Only base fields are written, which Read consumes with base.Read alone.
            base.Write(writer, obj, writeType);
            Paris.Game.Actor.MasterMoldHead f = (Paris.Game.Actor.MasterMoldHead)obj;
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Game.Actor.MasterMoldHead t = (Paris.Game.Actor.MasterMoldHead)obj;
            List<string> l = base.GetDependencies(obj);
            // Adds only this handler's type name, since it stores no enums of its own.
            l.Add(typeof(MasterMoldHeadReadWriter).AssemblyQualifiedName);
            return l;
        }
    }

    /// <summary>
    /// Handler for MasterMoldHand; it extends NonPlayerCharacterReadWriter rather than a boss
    /// handler and adds no fields, so the stream holds only the base fields.
    /// </summary>
    public class MasterMoldHandReadWriter : NonPlayerCharacterReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.Actor.MasterMoldHand).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return 1784720221;
            }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            // A new MasterMoldHand is created only when none is supplied, before base.Read fills
            // it.
            if(obj == null)
                obj = new Paris.Game.Actor.MasterMoldHand();
            base.Read(reader, ref obj);
            Paris.Game.Actor.MasterMoldHand f = (Paris.Game.Actor.MasterMoldHand)obj;
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            // Nothing beyond the base fields is written, matching Read.
            base.Write(writer, obj, writeType);
            Paris.Game.Actor.MasterMoldHand f = (Paris.Game.Actor.MasterMoldHand)obj;
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Game.Actor.MasterMoldHand t = (Paris.Game.Actor.MasterMoldHand)obj;
            List<string> l = base.GetDependencies(obj);
            // Appends this handler's type name to the base list.
            l.Add(typeof(MasterMoldHandReadWriter).AssemblyQualifiedName);
            return l;
        }
    }
}
