/*
 * Binary read and write handler for the WebUsingBoss actor, layered over BossReadWriter: Read and
 * Write each handle the base fields first and then the web-swing settings in one fixed order that
 * both methods must share. Vector3 offsets are split into X, Y, Z floats, booleans go out as
 * single bytes, and attack, animation and sound IDs pass through the BinaryContentManager
 * singleton. GetDependencies adds this handler's type name to the base list.
 */
using System.IO;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.BinaryContent;
using Paris.Engine.Data;
using Paris.Engine.Graphics;
using Paris.Game;
using Paris.Game.System;
using Paris.Engine.Scene;
using Paris.Engine.Helper;
using Paris.Game.System;
using Paris.Game.Actor;
using Paris.Engine.Graphics.Animations;
using Paris.Game.Attacks;
using Paris.Game.Data;
using Paris.Engine.Types;
using Paris.Engine.Audio;
using Paris.Game.Effects;

namespace ParisSerializer
{
    /// <summary>
    /// Handler for WebUsingBoss; the boss-level fields written by BossReadWriter precede every
    /// web-swing field in the stream.
    /// </summary>
    public class WebUsingBossReadWriter : BossReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.Actor.WebUsingBoss).AssemblyQualifiedName;
        }

        /// <summary>
        /// Fixed constant reported for this handler; it is not derived from the field list below.
        /// </summary>
        public override int VERSION
        {
            get
            {
                return 1153037770;
            }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            // Unlike the MasterMold handler, no instance is created when obj is null, so the cast
            // below needs base.Read or the caller to supply a WebUsingBoss, otherwise the first
            // field assignment fails.
            base.Read(reader, ref obj);
            Paris.Game.Actor.WebUsingBoss f = (Paris.Game.Actor.WebUsingBoss)obj;
            // The kick attack is a DerivedAttackID over EnemyAttackStats; the object returned by
            // the content manager must be of that exact generic type for the cast to succeed.
            f.SwingingKickAttack = (Paris.Game.System.Attacks.DerivedAttackID<Paris.Game.Attacks.EnemyAttackStats>)BinaryContentManager.Singleton.Read(reader);
            {
            // A Vector3 takes three 4-byte floats in X, Y, Z order, twelve bytes; for example (0,
            // 40, -10) is stored as 0, 40, -10 and rebuilt in that order.
            float i = reader.ReadSingle();
            float j = reader.ReadSingle();
            float k = reader.ReadSingle();
            f.WebSwingAnchorOffset = new Microsoft.Xna.Framework.Vector3(i, j, k);
            }
            {
            float i = reader.ReadSingle();
            float j = reader.ReadSingle();
            float k = reader.ReadSingle();
            f.WebSwingAnchorOffsetVisual = new Microsoft.Xna.Framework.Vector3(i, j, k);
            }
            f.WebSwingAngleAccelDegrees = reader.ReadSingle();
            f.WebSwingAngleMaxSpeedDegrees = reader.ReadSingle();
            f.WebSwingAngleStartSpeedDegrees = reader.ReadSingle();
            f.WebSwingAnim = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader);
            // Booleans take one byte each, matching BinaryWriter.Write(bool); ReadBoolean treats
            // any nonzero byte as true.
            f.WebSwingCanLeanWithController = reader.ReadBoolean();
            f.WebSwingDeceleration = reader.ReadSingle();
            f.WebSwingDistanceAccel = reader.ReadSingle();
            f.WebSwingDistanceMaxSpeed = reader.ReadSingle();
            f.WebSwingDistanceStartSpeed = reader.ReadSingle();
            f.WebSwingEndDistanceFromAnchor = reader.ReadSingle();
            f.WebSwingEndSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
            f.WebSwingHitWallAutoInputCoooldown = reader.ReadSingle();
            f.WebSwingHitWallSpeedX = reader.ReadSingle();
            f.WebSwingInterruptStateCooldown = reader.ReadSingle();
            {
            float i = reader.ReadSingle();
            float j = reader.ReadSingle();
            float k = reader.ReadSingle();
            f.WebSwingKickAnchorOffsetVisual = new Microsoft.Xna.Framework.Vector3(i, j, k);
            }
            f.WebSwingKickAngleAccelDegrees = reader.ReadSingle();
            f.WebSwingKickAngleMaxSpeedDegrees = reader.ReadSingle();
            f.WebSwingKickAngleStartSpeedDegrees = reader.ReadSingle();
            f.WebSwingKickEndDistanceFromAnchor = reader.ReadSingle();
            f.WebSwingKickEndSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
            // These two start heights are 4-byte ints while the other heights are floats; the int
            // property type is what makes Write use the matching int overload, and a type change
            // would shift every later field.
            f.WebSwingKickFlyingStartHeightFromGround = reader.ReadInt32();
            f.WebSwingKickGroundStartHeightFromGround = reader.ReadInt32();
            f.WebSwingKickReleaseSpeedZ = reader.ReadSingle();
            f.WebSwingKickRepeatCooldown = reader.ReadSingle();
            f.WebSwingKickStartSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
            f.WebSwingKickSwingLoopSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
            f.WebSwingLeanSpeedMultiplier = reader.ReadSingle();
            f.WebSwingPostStateCooldown = reader.ReadSingle();
            f.WebSwingPreSwingAdjustTime = reader.ReadSingle();
            f.WebSwingReleaseSpeedZ = reader.ReadSingle();
            // Another single-byte flag, placed between float fields, so its one-byte width matters
            // for alignment of everything after it.
            f.WebSwingRenderDebug = reader.ReadBoolean();
            f.WebSwingReverseHeight = reader.ReadSingle();
            f.WebSwingSpeedFactor = reader.ReadSingle();
            f.WebSwingSpeedRatioMax = reader.ReadSingle();
            f.WebSwingSpeedRatioMin = reader.ReadSingle();
            f.WebSwingStartHeightFromGround = reader.ReadSingle();
            f.WebSwingStartSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
            f.WebSwingSwingLoopSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
            f.WebSwingTurnAroundThresholdAngleDegrees = reader.ReadSingle();
            // Last web-swing field; Write must end with the same field for the stream to line up.
            f.WebSwingTurnAroundThresholdX = reader.ReadSingle();
        }

        /// <summary>
        /// Mirror of Read: base fields first, then each web-swing field in the same order and
        /// width; writeType is passed only to the base handler.
        /// </summary>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            Paris.Game.Actor.WebUsingBoss f = (Paris.Game.Actor.WebUsingBoss)obj;
            // Saved through the content manager so Read can recover it with its matching
            // content-manager Read call and cast.
            BinaryContentManager.Singleton.Save(writer, f.SwingingKickAttack, null);
            // Vector3 components go out as X, Y, Z, the order Read passes to the Vector3
            // constructor.
            writer.Write(f.WebSwingAnchorOffset.X);
            writer.Write(f.WebSwingAnchorOffset.Y);
            writer.Write(f.WebSwingAnchorOffset.Z);
            writer.Write(f.WebSwingAnchorOffsetVisual.X);
            writer.Write(f.WebSwingAnchorOffsetVisual.Y);
            writer.Write(f.WebSwingAnchorOffsetVisual.Z);
            writer.Write(f.WebSwingAngleAccelDegrees);
            writer.Write(f.WebSwingAngleMaxSpeedDegrees);
            writer.Write(f.WebSwingAngleStartSpeedDegrees);
            BinaryContentManager.Singleton.Save(writer, f.WebSwingAnim, null);
            // Write(bool) emits one byte, the width ReadBoolean consumes.
            writer.Write(f.WebSwingCanLeanWithController);
            writer.Write(f.WebSwingDeceleration);
            writer.Write(f.WebSwingDistanceAccel);
            writer.Write(f.WebSwingDistanceMaxSpeed);
            writer.Write(f.WebSwingDistanceStartSpeed);
            writer.Write(f.WebSwingEndDistanceFromAnchor);
            BinaryContentManager.Singleton.Save(writer, f.WebSwingEndSound, null);
            writer.Write(f.WebSwingHitWallAutoInputCoooldown);
            writer.Write(f.WebSwingHitWallSpeedX);
            writer.Write(f.WebSwingInterruptStateCooldown);
            writer.Write(f.WebSwingKickAnchorOffsetVisual.X);
            writer.Write(f.WebSwingKickAnchorOffsetVisual.Y);
            writer.Write(f.WebSwingKickAnchorOffsetVisual.Z);
            writer.Write(f.WebSwingKickAngleAccelDegrees);
            writer.Write(f.WebSwingKickAngleMaxSpeedDegrees);
            writer.Write(f.WebSwingKickAngleStartSpeedDegrees);
            writer.Write(f.WebSwingKickEndDistanceFromAnchor);
            BinaryContentManager.Singleton.Save(writer, f.WebSwingKickEndSound, null);
            // These int properties select the 4-byte int overload, matching ReadInt32 in Read.
            writer.Write(f.WebSwingKickFlyingStartHeightFromGround);
            writer.Write(f.WebSwingKickGroundStartHeightFromGround);
            writer.Write(f.WebSwingKickReleaseSpeedZ);
            writer.Write(f.WebSwingKickRepeatCooldown);
            BinaryContentManager.Singleton.Save(writer, f.WebSwingKickStartSound, null);
            BinaryContentManager.Singleton.Save(writer, f.WebSwingKickSwingLoopSound, null);
            writer.Write(f.WebSwingLeanSpeedMultiplier);
            writer.Write(f.WebSwingPostStateCooldown);
            writer.Write(f.WebSwingPreSwingAdjustTime);
            writer.Write(f.WebSwingReleaseSpeedZ);
            writer.Write(f.WebSwingRenderDebug);
            writer.Write(f.WebSwingReverseHeight);
            writer.Write(f.WebSwingSpeedFactor);
            writer.Write(f.WebSwingSpeedRatioMax);
            writer.Write(f.WebSwingSpeedRatioMin);
            writer.Write(f.WebSwingStartHeightFromGround);
            BinaryContentManager.Singleton.Save(writer, f.WebSwingStartSound, null);
            BinaryContentManager.Singleton.Save(writer, f.WebSwingSwingLoopSound, null);
            writer.Write(f.WebSwingTurnAroundThresholdAngleDegrees);
            writer.Write(f.WebSwingTurnAroundThresholdX);
        }

        /// <summary>
        /// Starts from the base handler's list and appends only this handler's own type name.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            Paris.Game.Actor.WebUsingBoss t = (Paris.Game.Actor.WebUsingBoss)obj;
            List<string> l = base.GetDependencies(obj);
            l.Add(typeof(WebUsingBossReadWriter).AssemblyQualifiedName);
            return l;
        }
    }
}
