/*
 * Reads and writes the properties shared by every Projectile, layered on Actor2dReadWriter. Read
 * and Write first hand the stream to the actor-level base. They then process the projectile
 * properties in one fixed order, which follows the property names. Simple values map one-to-one to
 * BinaryReader and BinaryWriter calls. Enums are stored as Int32, and Range, Rectangle and Vector2
 * values are split into their components. Sound, animation, palette and attack IDs go through the
 * BinaryContentManager singleton. GetDependencies reports this reader-writer and the enum types
 * the layout relies on.
 */
using System.IO;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using Paris.Engine.BinaryContent;
using Paris.Engine;
using Paris.Engine.Graphics;
using System;
using Paris.Engine.Audio;
using Paris.Engine.Graphics.Animations;
using Paris.Game.Damage;
using Paris.Game.Attacks;
using Paris.Game.Actor;
using Paris.Engine.Types;

namespace ParisSerializer
{
	/// <summary>
	/// BeamProjectileReadWriter derives from this class directly, so every beam record carries this
	/// whole layout before its own fields, and any change here moves every byte that follows.
	/// </summary>
	public class ProjectileReadWriter : Actor2dReadWriter
	{
		/// <summary>
		/// Returns the assembly-qualified name of Projectile, the type this reader-writer is paired
		/// with; derived reader-writers override it with their own type.
		/// </summary>
		public override string LinkedClass()
		{
			return typeof(Projectile).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get { return 1737313612; }
		}

		/// <summary>
		/// Fills an existing Projectile from the stream. Unlike the derived reader-writers it
		/// creates no instance, so obj must be non-null once base.Read returns, or the first
		/// property assignment throws NullReferenceException.
		/// </summary>
		public override void Read(BinaryReader reader, ref object obj)
		{
			// The actor-level fields come first in the stream because Write calls base.Write
			// before writing anything of its own.
			base.Read(reader, ref obj);


			var objType = (Projectile)obj;

			// From here each statement consumes exactly the bytes its matching Write line
			// produced. A Boolean takes one byte and an Int32 or Single four, so a skipped or
			// swapped line misreads every value after it.
			objType.ActivateDamageOnDeath = reader.ReadBoolean();
			objType.ActivateDamageOnPostDeath = reader.ReadBoolean();
			objType.ArmingDelay = reader.ReadSingle();
			// Enums are stored as their Int32 value and cast back without a range check; an
			// unknown number becomes an undefined member of the enum rather than an error.
			objType.AutoScrollStartingType = (Paris.Game.Actor.Projectile.AutoScrollTypes)reader.ReadInt32();
			objType.BlinkOnDeath = reader.ReadBoolean();
			// Content IDs are read back through the BinaryContentManager singleton, which returns
			// an object that is cast to the expected ID type; if the stream is misaligned and
			// another type comes back, the cast throws.
			objType.BounceAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			objType.BounceAttack = (AttackID)BinaryContentManager.Singleton.Read(reader);
			// A Range is stored as two Singles, Min then Max, and rebuilt with the constructor.
			// For example, a bounce count of 1 to 3 takes eight bytes: 1.0 then 3.0.
			float BounceCountMin = reader.ReadSingle(); float BounceCountMax = reader.ReadSingle();
			objType.BounceCount = new Paris.Engine.Types.Range(BounceCountMin, BounceCountMax);
			objType.BounceMinReboundSpeed = reader.ReadSingle();
			float BounceReboundMultiplierMin = reader.ReadSingle(); float BounceReboundMultiplierMax = reader.ReadSingle();
			objType.BounceReboundMultiplier = new Paris.Engine.Types.Range(BounceReboundMultiplierMin, BounceReboundMultiplierMax);
			float BounceReflectAxisFactorMin = reader.ReadSingle(); float BounceReflectAxisFactorMax = reader.ReadSingle();
			objType.BounceReflectAxisFactor = new Paris.Engine.Types.Range(BounceReflectAxisFactorMin, BounceReflectAxisFactorMax);
			objType.CanBeAboveScreenWhileDropping = reader.ReadBoolean();
			objType.CanBlockPlayerProjectiles = reader.ReadBoolean();
			objType.CanCollideWithBoundaryX = reader.ReadBoolean();
			objType.CanCollideWithBoundaryY = reader.ReadBoolean();
			objType.CanCollideWithCamera = reader.ReadBoolean();
			objType.CanCollideWithCameraOnBottom = reader.ReadBoolean();
			objType.CanCollideWithCameraOnTop = reader.ReadBoolean();
			objType.CanCollideWithPlayerProjectiles = reader.ReadBoolean();
			objType.CanCollideWithTiles = reader.ReadBoolean();
			objType.CanDieBeforeArmingDelay = reader.ReadBoolean();
			objType.CanFlipHorizontal = reader.ReadBoolean();
			objType.CanFlipVertical = reader.ReadBoolean();
			objType.CanHitWallOnX = reader.ReadBoolean();
			objType.CanHitWallOnY = reader.ReadBoolean();
			objType.CanHitWallOnZ = reader.ReadBoolean();
			objType.CanTeleportToCenterOnDeath = reader.ReadBoolean();
			objType.ChangeAnimDynamically = reader.ReadBoolean();
			// A Rectangle is four Int32s in X, Y, Width, Height order, sixteen bytes in all. This
			// mirrors the four separate writes in Write.
			int CustomAttackBoxOnDeathX = reader.ReadInt32(); int CustomAttackBoxOnDeathY = reader.ReadInt32(); int CustomAttackBoxOnDeathWidth = reader.ReadInt32(); int CustomAttackBoxOnDeathHeight = reader.ReadInt32();
			objType.CustomAttackBoxOnDeath = new Rectangle(CustomAttackBoxOnDeathX, CustomAttackBoxOnDeathY, CustomAttackBoxOnDeathWidth, CustomAttackBoxOnDeathHeight);
			objType.CustomAttackBoxOnDeathDuration = reader.ReadSingle();
			objType.CustomAttackTarget = (Paris.Game.Damage.AttackTargetType)reader.ReadInt32();
			objType.DeathAnimationDuration = reader.ReadSingle();
			// Strings use BinaryReader's length-prefixed format. Write stores null as an empty
			// string, so a path that was null before saving comes back as an empty string.
			objType.DeathParticleFXPath = reader.ReadString();
			objType.DeathSound = (SoundID)BinaryContentManager.Singleton.Read(reader);
			objType.DefaultPalette = (AnimationTextureID)BinaryContentManager.Singleton.Read(reader);
			objType.Deflectable = reader.ReadBoolean();
			objType.DeflectableByMelee = reader.ReadBoolean();
			objType.DeflectableByParry = reader.ReadBoolean();
			objType.DieOnBlock = reader.ReadBoolean();
			objType.DieOnDeflect = reader.ReadBoolean();
			objType.DieOnHitTarget = reader.ReadBoolean();
			objType.DieOnHitWall = reader.ReadBoolean();
			objType.DieOnOutsideScene = reader.ReadBoolean();
			objType.DieOnTimeLimit = reader.ReadBoolean();
			objType.DieOnTripped = reader.ReadBoolean();
			objType.DieWhenSpinFar = reader.ReadBoolean();
			objType.FlySoundLoop = (SoundID)BinaryContentManager.Singleton.Read(reader);
			objType.FlySoundLoopPlayWhenNotMoving = reader.ReadBoolean();
			objType.HasAnimatedBoxes = reader.ReadBoolean();
			objType.HasCustomAttackBoxOnDeath = reader.ReadBoolean();
			objType.HasShadow = reader.ReadBoolean();
			objType.HitGroundAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			objType.HitTargetSound = (SoundID)BinaryContentManager.Singleton.Read(reader);
			objType.HitWallSound = (SoundID)BinaryContentManager.Singleton.Read(reader);
			objType.HomingCanChangeDirectionX = reader.ReadBoolean();
			objType.HomingFieldOfVisionAngle = reader.ReadSingle();
			objType.HomingRotateToMovement = reader.ReadBoolean();
			objType.HomingTargetHeightRatio = reader.ReadSingle();
			objType.HomingTurnVelocity = reader.ReadSingle();
			objType.IsProjectileSticky = reader.ReadBoolean();
			objType.LinkToOwner = reader.ReadBoolean();
			objType.MatchOwnerPalette = reader.ReadBoolean();
			objType.MinimumTimeBeforeDestroyingOutside = reader.ReadSingle();
			objType.NullifyDamageOnDeath = reader.ReadBoolean();
			objType.PostDeathParticleFXPath = reader.ReadString();
			objType.PostDeathSound = (SoundID)BinaryContentManager.Singleton.Read(reader);
			objType.ProjectileMoveType = (Paris.Game.Actor.Projectile.MoveType)reader.ReadInt32();
			objType.ReturnSound = (SoundID)BinaryContentManager.Singleton.Read(reader);
			objType.SpawnSound = (SoundID)BinaryContentManager.Singleton.Read(reader);
			objType.SpinAngleOffset = reader.ReadSingle();
			objType.SpinAroundCount = reader.ReadInt32();
			objType.SpinBackWhenFar = reader.ReadBoolean();
			objType.SpinMaxDistance = reader.ReadSingle();
			objType.SpinRadiusX = reader.ReadSingle();
			objType.SpinRadiusXGrowthAcceleration = reader.ReadSingle();
			objType.SpinRadiusY = reader.ReadSingle();
			objType.SpinRadiusYGrowthAcceleration = reader.ReadSingle();
			objType.StickToEnemyAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			objType.StopAnimationForBlinkOnDeath = reader.ReadBoolean();
			// A Vector2 is two Singles, X then Y, rebuilt here from the two values.
			float TeleportToCenterOnDeathOffsetX = reader.ReadSingle(); float TeleportToCenterOnDeathOffsetY = reader.ReadSingle();
			objType.TeleportToCenterOnDeathOffset = new Vector2(TeleportToCenterOnDeathOffsetX, TeleportToCenterOnDeathOffsetY);
			int TeleportToCenterOnDeathRandomRangeX = reader.ReadInt32(); int TeleportToCenterOnDeathRandomRangeY = reader.ReadInt32(); int TeleportToCenterOnDeathRandomRangeWidth = reader.ReadInt32(); int TeleportToCenterOnDeathRandomRangeHeight = reader.ReadInt32();
			objType.TeleportToCenterOnDeathRandomRange = new Rectangle(TeleportToCenterOnDeathRandomRangeX, TeleportToCenterOnDeathRandomRangeY, TeleportToCenterOnDeathRandomRangeWidth, TeleportToCenterOnDeathRandomRangeHeight);
			objType.TimeLimit = reader.ReadSingle();
			objType.TrailParticleDelay = reader.ReadSingle();
			objType.TrailParticleSystemPath = reader.ReadString();
			// TripZone uses the same four-Int32 Rectangle layout as the other boxes.
			int TripZoneX = reader.ReadInt32(); int TripZoneY = reader.ReadInt32(); int TripZoneWidth = reader.ReadInt32(); int TripZoneHeight = reader.ReadInt32();
			objType.TripZone = new Rectangle(TripZoneX, TripZoneY, TripZoneWidth, TripZoneHeight);
			// Like BounceCount, this Range is stored as Min then Max.
			float VulnerabilityBoxDepthMin = reader.ReadSingle(); float VulnerabilityBoxDepthMax = reader.ReadSingle();
			objType.VulnerabilityBoxDepth = new Paris.Engine.Types.Range(VulnerabilityBoxDepthMin, VulnerabilityBoxDepthMax);
			objType.WaitForAnimationFinishForBlinkOnDeath = reader.ReadBoolean();
			// This is the last projectile field; a derived Read override continues from the very
			// next byte.
			objType.WaitToExplodeTimeAfterStick = reader.ReadSingle();
		}

		/// <summary>
		/// Writes the inherited actor data, then every projectile property in the exact order Read
		/// consumes them; writeType is only passed on to the base.
		/// </summary>
		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);

			var objType = (Projectile)obj;

			writer.Write(objType.ActivateDamageOnDeath); //Boolean ActivateDamageOnDeath 
			writer.Write(objType.ActivateDamageOnPostDeath); //Boolean ActivateDamageOnPostDeath 
			writer.Write(objType.ArmingDelay); //Single ArmingDelay 
			// The enum is cast to Int32 so it takes four bytes and matches the ReadInt32 on the
			// other side.
			writer.Write((Int32)objType.AutoScrollStartingType); //Paris.Game.Actor.Projectile+AutoScrollTypes AutoScrollStartingType 
			writer.Write(objType.BlinkOnDeath); //Boolean BlinkOnDeath 
			BinaryContentManager.Singleton.Save(writer, objType.BounceAnim); //Paris.Engine.Graphics.Animations.AnimationID BounceAnim 
			BinaryContentManager.Singleton.Save(writer, objType.BounceAttack); //Paris.Game.Attacks.AttackID BounceAttack 
				// Compound values are split into their components here, Min before Max, in the
				// order Read reassembles them.
				writer.Write(objType.BounceCount.Min); //Paris.Engine.Types.Range BounceCount
				writer.Write(objType.BounceCount.Max); //Paris.Engine.Types.Range BounceCount
			writer.Write(objType.BounceMinReboundSpeed); //Single BounceMinReboundSpeed 
				writer.Write(objType.BounceReboundMultiplier.Min); //Paris.Engine.Types.Range BounceReboundMultiplier
				writer.Write(objType.BounceReboundMultiplier.Max); //Paris.Engine.Types.Range BounceReboundMultiplier
				writer.Write(objType.BounceReflectAxisFactor.Min); //Paris.Engine.Types.Range BounceReflectAxisFactor
				writer.Write(objType.BounceReflectAxisFactor.Max); //Paris.Engine.Types.Range BounceReflectAxisFactor
			writer.Write(objType.CanBeAboveScreenWhileDropping); //Boolean CanBeAboveScreenWhileDropping 
			writer.Write(objType.CanBlockPlayerProjectiles); //Boolean CanBlockPlayerProjectiles 
			writer.Write(objType.CanCollideWithBoundaryX); //Boolean CanCollideWithBoundaryX 
			writer.Write(objType.CanCollideWithBoundaryY); //Boolean CanCollideWithBoundaryY 
			writer.Write(objType.CanCollideWithCamera); //Boolean CanCollideWithCamera 
			writer.Write(objType.CanCollideWithCameraOnBottom); //Boolean CanCollideWithCameraOnBottom 
			writer.Write(objType.CanCollideWithCameraOnTop); //Boolean CanCollideWithCameraOnTop 
			writer.Write(objType.CanCollideWithPlayerProjectiles); //Boolean CanCollideWithPlayerProjectiles 
			writer.Write(objType.CanCollideWithTiles); //Boolean CanCollideWithTiles 
			writer.Write(objType.CanDieBeforeArmingDelay); //Boolean CanDieBeforeArmingDelay 
			writer.Write(objType.CanFlipHorizontal); //Boolean CanFlipHorizontal 
			writer.Write(objType.CanFlipVertical); //Boolean CanFlipVertical 
			writer.Write(objType.CanHitWallOnX); //Boolean CanHitWallOnX 
			writer.Write(objType.CanHitWallOnY); //Boolean CanHitWallOnY 
			writer.Write(objType.CanHitWallOnZ); //Boolean CanHitWallOnZ 
			writer.Write(objType.CanTeleportToCenterOnDeath); //Boolean CanTeleportToCenterOnDeath 
			writer.Write(objType.ChangeAnimDynamically); //Boolean ChangeAnimDynamically 
				// The rectangle is written field by field, X, Y, Width, Height, matching the four
				// ReadInt32 calls in Read.
				writer.Write(objType.CustomAttackBoxOnDeath.X); //Microsoft.Xna.Framework.Rectangle CustomAttackBoxOnDeath
				writer.Write(objType.CustomAttackBoxOnDeath.Y); //Microsoft.Xna.Framework.Rectangle CustomAttackBoxOnDeath
				writer.Write(objType.CustomAttackBoxOnDeath.Width); //Microsoft.Xna.Framework.Rectangle CustomAttackBoxOnDeath
				writer.Write(objType.CustomAttackBoxOnDeath.Height); //Microsoft.Xna.Framework.Rectangle CustomAttackBoxOnDeath
			writer.Write(objType.CustomAttackBoxOnDeathDuration); //Single CustomAttackBoxOnDeathDuration 
			writer.Write((Int32)objType.CustomAttackTarget); //Paris.Game.Damage.AttackTargetType CustomAttackTarget 
			writer.Write(objType.DeathAnimationDuration); //Single DeathAnimationDuration 
			// Null is swapped for an empty string because BinaryWriter.Write(string) throws on
			// null; after a round trip, null and empty cannot be told apart.
			writer.Write(objType.DeathParticleFXPath == null ? "" : objType.DeathParticleFXPath); //System.String DeathParticleFXPath 
			// The content IDs are handed to the BinaryContentManager singleton; Read calls that
			// manager's Read at the same position to get them back.
			BinaryContentManager.Singleton.Save(writer, objType.DeathSound); //Paris.Engine.Audio.SoundID DeathSound 
			BinaryContentManager.Singleton.Save(writer, objType.DefaultPalette); //Paris.Engine.Graphics.Animations.AnimationTextureID DefaultPalette 
			writer.Write(objType.Deflectable); //Boolean Deflectable 
			writer.Write(objType.DeflectableByMelee); //Boolean DeflectableByMelee 
			writer.Write(objType.DeflectableByParry); //Boolean DeflectableByParry 
			writer.Write(objType.DieOnBlock); //Boolean DieOnBlock 
			writer.Write(objType.DieOnDeflect); //Boolean DieOnDeflect 
			writer.Write(objType.DieOnHitTarget); //Boolean DieOnHitTarget 
			writer.Write(objType.DieOnHitWall); //Boolean DieOnHitWall 
			writer.Write(objType.DieOnOutsideScene); //Boolean DieOnOutsideScene 
			writer.Write(objType.DieOnTimeLimit); //Boolean DieOnTimeLimit 
			writer.Write(objType.DieOnTripped); //Boolean DieOnTripped 
			writer.Write(objType.DieWhenSpinFar); //Boolean DieWhenSpinFar 
			BinaryContentManager.Singleton.Save(writer, objType.FlySoundLoop); //Paris.Engine.Audio.SoundID FlySoundLoop 
			writer.Write(objType.FlySoundLoopPlayWhenNotMoving); //Boolean FlySoundLoopPlayWhenNotMoving 
			writer.Write(objType.HasAnimatedBoxes); //Boolean HasAnimatedBoxes 
			writer.Write(objType.HasCustomAttackBoxOnDeath); //Boolean HasCustomAttackBoxOnDeath 
			writer.Write(objType.HasShadow); //Boolean HasShadow 
			BinaryContentManager.Singleton.Save(writer, objType.HitGroundAnimation); //Paris.Engine.Graphics.Animations.AnimationID HitGroundAnimation 
			BinaryContentManager.Singleton.Save(writer, objType.HitTargetSound); //Paris.Engine.Audio.SoundID HitTargetSound 
			BinaryContentManager.Singleton.Save(writer, objType.HitWallSound); //Paris.Engine.Audio.SoundID HitWallSound 
			writer.Write(objType.HomingCanChangeDirectionX); //Boolean HomingCanChangeDirectionX 
			writer.Write(objType.HomingFieldOfVisionAngle); //Single HomingFieldOfVisionAngle 
			writer.Write(objType.HomingRotateToMovement); //Boolean HomingRotateToMovement 
			writer.Write(objType.HomingTargetHeightRatio); //Single HomingTargetHeightRatio 
			writer.Write(objType.HomingTurnVelocity); //Single HomingTurnVelocity 
			writer.Write(objType.IsProjectileSticky); //Boolean IsProjectileSticky 
			writer.Write(objType.LinkToOwner); //Boolean LinkToOwner 
			writer.Write(objType.MatchOwnerPalette); //Boolean MatchOwnerPalette 
			writer.Write(objType.MinimumTimeBeforeDestroyingOutside); //Single MinimumTimeBeforeDestroyingOutside 
			writer.Write(objType.NullifyDamageOnDeath); //Boolean NullifyDamageOnDeath 
			writer.Write(objType.PostDeathParticleFXPath == null ? "" : objType.PostDeathParticleFXPath); //System.String PostDeathParticleFXPath 
			BinaryContentManager.Singleton.Save(writer, objType.PostDeathSound); //Paris.Engine.Audio.SoundID PostDeathSound 
			writer.Write((Int32)objType.ProjectileMoveType); //Paris.Game.Actor.Projectile+MoveType ProjectileMoveType 
			BinaryContentManager.Singleton.Save(writer, objType.ReturnSound); //Paris.Engine.Audio.SoundID ReturnSound 
			BinaryContentManager.Singleton.Save(writer, objType.SpawnSound); //Paris.Engine.Audio.SoundID SpawnSound 
			writer.Write(objType.SpinAngleOffset); //Single SpinAngleOffset 
			writer.Write(objType.SpinAroundCount); //Int32 SpinAroundCount 
			writer.Write(objType.SpinBackWhenFar); //Boolean SpinBackWhenFar 
			writer.Write(objType.SpinMaxDistance); //Single SpinMaxDistance 
			writer.Write(objType.SpinRadiusX); //Single SpinRadiusX 
			writer.Write(objType.SpinRadiusXGrowthAcceleration); //Single SpinRadiusXGrowthAcceleration 
			writer.Write(objType.SpinRadiusY); //Single SpinRadiusY 
			writer.Write(objType.SpinRadiusYGrowthAcceleration); //Single SpinRadiusYGrowthAcceleration 
			BinaryContentManager.Singleton.Save(writer, objType.StickToEnemyAnimation); //Paris.Engine.Graphics.Animations.AnimationID StickToEnemyAnimation 
			writer.Write(objType.StopAnimationForBlinkOnDeath); //Boolean StopAnimationForBlinkOnDeath 
				// The offset vector and the random-range rectangle are written as components, two
				// Singles then four Int32s.
				writer.Write(objType.TeleportToCenterOnDeathOffset.X); //Microsoft.Xna.Framework.Vector2 TeleportToCenterOnDeathOffset
				writer.Write(objType.TeleportToCenterOnDeathOffset.Y); //Microsoft.Xna.Framework.Vector2 TeleportToCenterOnDeathOffset
				writer.Write(objType.TeleportToCenterOnDeathRandomRange.X); //Microsoft.Xna.Framework.Rectangle TeleportToCenterOnDeathRandomRange
				writer.Write(objType.TeleportToCenterOnDeathRandomRange.Y); //Microsoft.Xna.Framework.Rectangle TeleportToCenterOnDeathRandomRange
				writer.Write(objType.TeleportToCenterOnDeathRandomRange.Width); //Microsoft.Xna.Framework.Rectangle TeleportToCenterOnDeathRandomRange
				writer.Write(objType.TeleportToCenterOnDeathRandomRange.Height); //Microsoft.Xna.Framework.Rectangle TeleportToCenterOnDeathRandomRange
			writer.Write(objType.TimeLimit); //Single TimeLimit 
			writer.Write(objType.TrailParticleDelay); //Single TrailParticleDelay 
			writer.Write(objType.TrailParticleSystemPath == null ? "" : objType.TrailParticleSystemPath); //System.String TrailParticleSystemPath 
				writer.Write(objType.TripZone.X); //Microsoft.Xna.Framework.Rectangle TripZone
				writer.Write(objType.TripZone.Y); //Microsoft.Xna.Framework.Rectangle TripZone
				writer.Write(objType.TripZone.Width); //Microsoft.Xna.Framework.Rectangle TripZone
				writer.Write(objType.TripZone.Height); //Microsoft.Xna.Framework.Rectangle TripZone
				writer.Write(objType.VulnerabilityBoxDepth.Min); //Paris.Engine.Types.Range VulnerabilityBoxDepth
				writer.Write(objType.VulnerabilityBoxDepth.Max); //Paris.Engine.Types.Range VulnerabilityBoxDepth
			writer.Write(objType.WaitForAnimationFinishForBlinkOnDeath); //Boolean WaitForAnimationFinishForBlinkOnDeath 
			writer.Write(objType.WaitToExplodeTimeAfterStick); //Single WaitToExplodeTimeAfterStick 
		}

		/// <summary>
		/// Gathers the assembly-qualified names this record relies on: whatever the actor base
		/// reports, this reader-writer, and each enum stored as a raw Int32.
		/// </summary>
		public override List<string> GetDependencies(object obj)
		{
			var objType = (Projectile)obj;

			// The base list is extended and returned, so derived overrides that call this method
			// get these entries ahead of their own.
			List<string> dependencies = base.GetDependencies(obj);
			dependencies.Add(typeof(ProjectileReadWriter).AssemblyQualifiedName);
			// Only enum types are listed; Range, Rectangle, Vector2 and the content ID types add
			// no entry here.
			dependencies.Add(typeof(Paris.Game.Actor.Projectile.AutoScrollTypes).AssemblyQualifiedName); //Paris.Game.Actor.Projectile+AutoScrollTypes AutoScrollStartingType 
			dependencies.Add(typeof(Paris.Game.Damage.AttackTargetType).AssemblyQualifiedName); //Paris.Game.Damage.AttackTargetType CustomAttackTarget 
			dependencies.Add(typeof(Paris.Game.Actor.Projectile.MoveType).AssemblyQualifiedName); //Paris.Game.Actor.Projectile+MoveType ProjectileMoveType 
		
			return dependencies;
		}
	}
}
