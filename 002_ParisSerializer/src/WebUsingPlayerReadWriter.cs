/*
 * Serializes the web pull and web swing tuning shared by web-using players, on top of the player
 * fields. Read and Write walk one fixed sequence. The web pull settings come first: attack IDs and
 * rope animations go through the BinaryContentManager singleton, and two settings are strings.
 * Then come the swing anchor offsets as Vector3s and a long run of floats, ints and flags. No
 * field is tagged, so any change to one method's sequence must be copied into the other. The
 * Spiderman and Venom readers call into this class and append their own fields afterwards.
 */
using System.Collections.Generic;
using System.IO;

using Paris;
using Paris.Game;
using Paris.Engine;
using Paris.Game.Actor;
using Paris.Game.Attacks;
using Paris.Engine.Graphics;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
	public class WebUsingPlayerReadWriter : PlayerReadWriter
	{
		#region Overrides
		public override string LinkedClass()
		{
			return typeof(WebUsingPlayer).AssemblyQualifiedName;
		}
		public override int VERSION
		{
			get
			{
				return 246396637;
			}
		}
		/// <summary>
		/// Unlike the projectile readers, this method creates no instance when obj is null. The
		/// Spiderman and Venom readers create theirs before calling in, and the cast below needs a
		/// WebUsingPlayer.
		/// </summary>
		public override void Read(BinaryReader reader, ref object obj)
		{
			base.Read(reader, ref obj);
			var o = (WebUsingPlayer)obj;
			o.WebPullCanActivate = reader.ReadBoolean();
			o.WebPullCapturedAttack = (AttackID)BinaryContentManager.Singleton.Read(reader);
			o.WebPullGrazedAttack = (AttackID)BinaryContentManager.Singleton.Read(reader);
			// BinaryReader reads a length-prefixed string. A null field was written as an empty
			// string, so after a round trip it comes back as "" rather than null.
			o.WebPullRopeAnchor = reader.ReadString();
			o.WebPullRopeAnimationSetPath = reader.ReadString();
			o.WebPullRopeTipGrazedAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			// After this ID, the two anchor offsets follow as three floats each in X, Y, Z order,
			// 12 bytes per vector.
			o.WebPullRopeTipIdleAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			{ float x = reader.ReadSingle(); float y = reader.ReadSingle(); float z = reader.ReadSingle(); o.WebSwingAnchorOffset = new Vector3(x, y, z); }
			{ float x = reader.ReadSingle(); float y = reader.ReadSingle(); float z = reader.ReadSingle(); o.WebSwingAnchorOffsetVisual = new Vector3(x, y, z); }
			o.WebSwingAngleAccelDegrees = reader.ReadSingle();
			o.WebSwingAngleMaxSpeedDegrees = reader.ReadSingle();
			o.WebSwingAngleStartSpeedDegrees = reader.ReadSingle();
			o.WebSwingAutoInputEnabled = reader.ReadBoolean();
			o.WebSwingAutoInputMinimumFallTime = reader.ReadSingle();
			o.WebSwingCanLeanWithController = reader.ReadBoolean();
			o.WebSwingDeceleration = reader.ReadSingle();
			o.WebSwingDistanceAccel = reader.ReadSingle();
			o.WebSwingDistanceMaxSpeed = reader.ReadSingle();
			o.WebSwingDistanceStartSpeed = reader.ReadSingle();
			o.WebSwingDoubleTapFallTimeLimit = reader.ReadSingle();
			o.WebSwingEndDistanceFromAnchor = reader.ReadSingle();
			o.WebSwingHitWallAutoInputCoooldown = reader.ReadSingle();
			o.WebSwingHitWallSpeedX = reader.ReadSingle();
			o.WebSwingInputBackInputBackBufferDuration = reader.ReadSingle();
			o.WebSwingInterruptStateCooldown = reader.ReadSingle();
			o.WebSwingKeepSpeedZWhenMovingTowardStart = reader.ReadBoolean();
			// Next comes the kick anchor visual offset, three floats in X, Y, Z order, matching
			// the unbraced triple write in Write.
			o.WebSwingKickAmountLimit = reader.ReadSingle();
			{ float x = reader.ReadSingle(); float y = reader.ReadSingle(); float z = reader.ReadSingle(); o.WebSwingKickAnchorOffsetVisual = new Vector3(x, y, z); }
			o.WebSwingKickAngleAccelDegrees = reader.ReadSingle();
			o.WebSwingKickAngleMaxSpeedDegrees = reader.ReadSingle();
			o.WebSwingKickAngleStartSpeedDegrees = reader.ReadSingle();
			o.WebSwingKickEndDistanceFromAnchor = reader.ReadSingle();
			// These four kick height and threshold values are 32-bit ints, not floats. Reading
			// them with ReadSingle would give wrong values and misalign nothing in size but
			// everything in meaning, so the types must stay paired with Write.
			o.WebSwingKickFlyingStartHeightFromGround = reader.ReadInt32();
			o.WebSwingKickFlyingThresholdFalling = reader.ReadInt32();
			o.WebSwingKickFlyingThresholdRising = reader.ReadInt32();
			o.WebSwingKickGroundStartHeightFromGround = reader.ReadInt32();
			o.WebSwingKickReleaseSpeedZ = reader.ReadSingle();
			o.WebSwingKickRepeatCooldown = reader.ReadSingle();
			o.WebSwingLeanSpeedMultiplier = reader.ReadSingle();
			o.WebSwingMaxHeightFromGroundToStart = reader.ReadSingle();
			o.WebSwingMaximumFallSpeedZToStart = reader.ReadSingle();
			o.WebSwingMinimumDistanceFromTopToStart = reader.ReadSingle();
			o.WebSwingPostStateCooldown = reader.ReadSingle();
			o.WebSwingPreSwingAdjustTime = reader.ReadSingle();
			o.WebSwingPreventAutoInputAfterSwingEnded = reader.ReadBoolean();
			// Release speed, debug flag and the remaining swing floats close the record. A derived
			// reader's fields start right after the last one.
			o.WebSwingReleaseSpeedZ = reader.ReadSingle();
			o.WebSwingRenderDebug = reader.ReadBoolean();
			o.WebSwingReverseHeight = reader.ReadSingle();
			o.WebSwingSpeedFactor = reader.ReadSingle();
			o.WebSwingSpeedRatioMax = reader.ReadSingle();
			o.WebSwingSpeedRatioMin = reader.ReadSingle();
			o.WebSwingStartHeightFromGround = reader.ReadSingle();
			o.WebSwingTimeWindowToSwingAgain = reader.ReadSingle();
			o.WebSwingTurnAroundThresholdAngleDegrees = reader.ReadSingle();
			o.WebSwingTurnAroundThresholdX = reader.ReadSingle();
		}
		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			// The base block goes first so that Read, which also calls the base first, finds these
			// fields right after it.
			base.Write(writer, obj, writeType);
			var o = (WebUsingPlayer)obj;
			writer.Write(o.WebPullCanActivate);
			BinaryContentManager.Singleton.Save(writer, o.WebPullCapturedAttack);
			BinaryContentManager.Singleton.Save(writer, o.WebPullGrazedAttack);
			// BinaryWriter.Write(string) throws on null, so a null field is written as an empty
			// string. For example, a null anchor is stored as a zero length prefix with no
			// characters.
			writer.Write(o.WebPullRopeAnchor == null ? "" : o.WebPullRopeAnchor);
			writer.Write(o.WebPullRopeAnimationSetPath == null ? "" : o.WebPullRopeAnimationSetPath);
			BinaryContentManager.Singleton.Save(writer, o.WebPullRopeTipGrazedAnimation);
			BinaryContentManager.Singleton.Save(writer, o.WebPullRopeTipIdleAnimation);
			{ writer.Write(o.WebSwingAnchorOffset.X); writer.Write(o.WebSwingAnchorOffset.Y); writer.Write(o.WebSwingAnchorOffset.Z); }
			{ writer.Write(o.WebSwingAnchorOffsetVisual.X); writer.Write(o.WebSwingAnchorOffsetVisual.Y); writer.Write(o.WebSwingAnchorOffsetVisual.Z); }
			writer.Write(o.WebSwingAngleAccelDegrees);
			writer.Write(o.WebSwingAngleMaxSpeedDegrees);
			writer.Write(o.WebSwingAngleStartSpeedDegrees);
			writer.Write(o.WebSwingAutoInputEnabled);
			writer.Write(o.WebSwingAutoInputMinimumFallTime);
			writer.Write(o.WebSwingCanLeanWithController);
			writer.Write(o.WebSwingDeceleration);
			writer.Write(o.WebSwingDistanceAccel);
			writer.Write(o.WebSwingDistanceMaxSpeed);
			writer.Write(o.WebSwingDistanceStartSpeed);
			writer.Write(o.WebSwingDoubleTapFallTimeLimit);
			writer.Write(o.WebSwingEndDistanceFromAnchor);
			writer.Write(o.WebSwingHitWallAutoInputCoooldown);
			writer.Write(o.WebSwingHitWallSpeedX);
			writer.Write(o.WebSwingInputBackInputBackBufferDuration);
			writer.Write(o.WebSwingInterruptStateCooldown);
			writer.Write(o.WebSwingKeepSpeedZWhenMovingTowardStart);
			writer.Write(o.WebSwingKickAmountLimit);
			// This uses the same X, Y, Z float layout as the braced vector writes above, just
			// without the block.
			writer.Write(o.WebSwingKickAnchorOffsetVisual.X); writer.Write(o.WebSwingKickAnchorOffsetVisual.Y); writer.Write(o.WebSwingKickAnchorOffsetVisual.Z);
			writer.Write(o.WebSwingKickAngleAccelDegrees);
			writer.Write(o.WebSwingKickAngleMaxSpeedDegrees);
			writer.Write(o.WebSwingKickAngleStartSpeedDegrees);
			writer.Write(o.WebSwingKickEndDistanceFromAnchor);
			// These four are written as ints and must stay paired with the ReadInt32 calls in
			// Read.
			writer.Write(o.WebSwingKickFlyingStartHeightFromGround);
			writer.Write(o.WebSwingKickFlyingThresholdFalling);
			writer.Write(o.WebSwingKickFlyingThresholdRising);
			writer.Write(o.WebSwingKickGroundStartHeightFromGround);
			writer.Write(o.WebSwingKickReleaseSpeedZ);
			writer.Write(o.WebSwingKickRepeatCooldown);
			writer.Write(o.WebSwingLeanSpeedMultiplier);
			writer.Write(o.WebSwingMaxHeightFromGroundToStart);
			writer.Write(o.WebSwingMaximumFallSpeedZToStart);
			writer.Write(o.WebSwingMinimumDistanceFromTopToStart);
			writer.Write(o.WebSwingPostStateCooldown);
			writer.Write(o.WebSwingPreSwingAdjustTime);
			writer.Write(o.WebSwingPreventAutoInputAfterSwingEnded);
			writer.Write(o.WebSwingReleaseSpeedZ);
			writer.Write(o.WebSwingRenderDebug);
			writer.Write(o.WebSwingReverseHeight);
			writer.Write(o.WebSwingSpeedFactor);
			writer.Write(o.WebSwingSpeedRatioMax);
			writer.Write(o.WebSwingSpeedRatioMin);
			writer.Write(o.WebSwingStartHeightFromGround);
			writer.Write(o.WebSwingTimeWindowToSwingAgain);
			writer.Write(o.WebSwingTurnAroundThresholdAngleDegrees);
			writer.Write(o.WebSwingTurnAroundThresholdX);
		}
		public override List<string> GetDependencies(object obj)
		{
			var o = (WebUsingPlayer)obj;
			var result = new List<string>();
			result.AddRange(base.GetDependencies(obj));
			// The base entries come first, then this class's name; derived readers append theirs
			// after it.
			result.Add(typeof(WebUsingPlayerReadWriter).AssemblyQualifiedName);
			return result;
		}
		#endregion
	}
}
