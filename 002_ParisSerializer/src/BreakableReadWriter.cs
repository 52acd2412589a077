/*
 * Converts a Breakable actor to and from a binary stream by extending the read-writer for
 * non-player characters, whose fields come first in the stream. The stream holds no field names or
 * lengths, so Read must take every field in exactly the order and encoding that Write emits, or
 * every later value shifts. Composite values such as vectors, ranges, rectangles, colors and
 * impulses are split into primitive components. Animation, sound and attack identifiers go through
 * BinaryContentManager.Singleton in both directions. GetDependencies reports the type names this
 * layout relies on, on top of those reported by the base read-writer.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Paris.Game.Actor;
using Paris.Engine.BinaryContent;
using Paris.Game.Attacks;
using Microsoft.Xna.Framework;
using Paris.Engine.Types;
using Paris.Engine.Data;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Audio;
using Paris.Game.Damage;
using Paris.Engine.GameObject;

namespace ParisSerializer
{
    public class BreakableReadWriter : NonPlayerCharacterReadWriter
    {
		/// <summary>
		/// Binds this read-writer to the Breakable type by its assembly-qualified name.
		/// </summary>
		public override string LinkedClass()
        {
            return typeof(Breakable).AssemblyQualifiedName;
        }

        /// <summary>
        /// A fixed constant for this read-writer; nothing in Read or Write here checks it against
        /// the stream.
        /// </summary>
        public override int VERSION
        {
            get
            {
                return 438118908;
            }
        }

		public override void Read(BinaryReader reader, ref object obj)
        {
			// With a null object a new Breakable is created and handed back through the ref
			// parameter; otherwise the given instance is filled in place.
			if (obj == null)
			{
				obj = new Breakable();
			}

			// Base fields come first because Write emits them first; reading Breakable fields
			// before this would misalign the whole stream.
			base.Read(reader, ref obj);
			
			// Throws InvalidCastException if the object supplied by the caller is not a Breakable.
			Breakable inst = (Breakable)obj;
			// Enums travel as Int32 and the cast does no validation, so a stored number outside
			// the enum's defined values still loads as that raw value.
			inst.AttackEvent = (Breakable.BreakableDeathState)reader.ReadInt32();
			inst.AttackEvent2 = (Breakable.BreakableDeathState)reader.ReadInt32();
			// The content manager reads the tagged value that Save wrote in Write; the cast fails
			// if the stream yields a different type at this position.
			inst.AttackOnDeath = (AttackID)BinaryContentManager.Singleton.Read(reader);
			inst.AttackOnDeath2 = (AttackID)BinaryContentManager.Singleton.Read(reader);
			inst.AttackOnDeathShoot = reader.ReadBoolean();
			inst.AttackRadius = reader.ReadSingle();
			{
				// Vector3 is stored as three floats in X, Y, Z order, matching the three writes in
				// Write.
				float _x = reader.ReadSingle();
				float _y = reader.ReadSingle();
				float _z = reader.ReadSingle();
				inst.AttackRadiusOffset = new Vector3(_x, _y, _z);
			}
			inst.AttackRadiusPlayer = reader.ReadSingle();
			inst.AttackTargets = (AttackTargetType)reader.ReadInt32();
			inst.BlinkDuringDeath = reader.ReadBoolean();
			inst.BlockWaveCompletion = reader.ReadBoolean();
			inst.BumpAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			{
				// Each Range takes two floats, minimum then maximum, the same pair Write emits for
				// it.
				float _min = reader.ReadSingle();
				float _max = reader.ReadSingle();
				inst.BumpBlinkAwayDelay = new Range(_min, _max);
			}
			{
				float _min = reader.ReadSingle();
				float _max = reader.ReadSingle();
				inst.BumpBounceAngleRandomness = new Range(_min, _max);
			}
			{
				float _min = reader.ReadSingle();
				float _max = reader.ReadSingle();
				inst.BumpBounceCount = new Range(_min, _max);
			}
			inst.BumpBounceDecelXY = reader.ReadSingle();
			{
				float _x = reader.ReadSingle();
				float _y = reader.ReadSingle();
				float _z = reader.ReadSingle();
				inst.BumpBounceHorizontalReboundMultiplier = new Vector3(_x, _y, _z);
			}
			inst.BumpBounceVerticalReboundExtraFactor = reader.ReadSingle();
			inst.BumpBounceVerticalReboundMinSpeedX = reader.ReadSingle();
			inst.BumpBounceVerticalReboundMultiplierXY = reader.ReadSingle();
			{
				float _min = reader.ReadSingle();
				float _max = reader.ReadSingle();
				inst.BumpBounceVerticalReboundZ = new Range(_min, _max);
			}
			inst.BumpDisappearDuration = reader.ReadSingle();
			inst.BumpEnabled = reader.ReadBoolean();
			inst.BumpLaunchImpulseXY = reader.ReadSingle();
			inst.BumpLaunchImpulseZ = reader.ReadSingle();
			{
				// Rectangle is four Int32 values: X, Y, Width, Height.
				int _x = reader.ReadInt32();
				int _y = reader.ReadInt32();
				int _width = reader.ReadInt32();
				int _height = reader.ReadInt32();
				inst.BumpZone = new Rectangle(_x, _y, _width, _height);
			}
			inst.CanOnlyBreakOnGround = reader.ReadBoolean();
			inst.ColorFlashFrequency = reader.ReadSingle();
			{
				// Color is four bytes in R, G, B, A order.
				byte _color_r = reader.ReadByte();
				byte _color_g = reader.ReadByte();
				byte _color_b = reader.ReadByte();
				byte _color_alpha = reader.ReadByte();
				inst.ColorFlashOnDeath = new Microsoft.Xna.Framework.Color(_color_r, _color_g, _color_b, _color_alpha);
			}
			inst.CooldownAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			inst.CooldownAnimationDuration = reader.ReadSingle();
			inst.DeathAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			inst.DeathAnimationDuration = reader.ReadSingle();
			{
				// Impulse is two floats, speed then deceleration.
				float _speed = reader.ReadSingle();
				float _deceleration = reader.ReadSingle();
				inst.DeathHorizontalImpulse = new Impulse(_speed, _deceleration);
			}
			inst.DeathVerticalSpeed = reader.ReadSingle();
			inst.DespawnEvent = (Breakable.BreakableDeathState)reader.ReadInt32();
			inst.DieOnLanding = reader.ReadBoolean();
			inst.DisableRepulseOnX = reader.ReadBoolean();
			inst.DisableRepulseOnY = reader.ReadBoolean();
			inst.FaceHitOnDeath = reader.ReadBoolean();
			inst.FallAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			{
				byte _color_r = reader.ReadByte();
				byte _color_g = reader.ReadByte();
				byte _color_b = reader.ReadByte();
				byte _color_alpha = reader.ReadByte();
				inst.HurtTintedColor = new Microsoft.Xna.Framework.Color(_color_r, _color_g, _color_b, _color_alpha);
			}
			inst.IgnoreEnemyProjectile = reader.ReadBoolean();
			inst.IsPlayfield = reader.ReadBoolean();
			inst.LandingAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			inst.LandingSound = (SoundID)BinaryContentManager.Singleton.Read(reader);
			{
				float _x = reader.ReadSingle();
				float _y = reader.ReadSingle();
				float _z = reader.ReadSingle();
				inst.ManualAnimationOffset = new Vector3(_x, _y, _z);
			}
			// Write stores a null path as an empty string, so a null PickupPath comes back as ""
			// rather than null.
			inst.PickupPath = reader.ReadString();
			inst.PickupSpawnEvent = (Breakable.BreakableDeathState)reader.ReadInt32();
			inst.PostDeathAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			inst.PostDeathAnimationDuration = reader.ReadSingle();
			inst.PostDeathFXInheritFlip = reader.ReadBoolean();
			inst.PostDeathFXPath = reader.ReadString();
			inst.PostDeathResetToIdle = reader.ReadBoolean();
			inst.PostDeathSound = (SoundID)BinaryContentManager.Singleton.Read(reader);
			inst.PreDeathAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			inst.PreDeathAnimationDuration = reader.ReadSingle();
			inst.PreDeathSound = (SoundID)BinaryContentManager.Singleton.Read(reader);
			inst.RemoveShadowEvent = (Breakable.BreakableDeathState)reader.ReadInt32();
			inst.SpawnAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			// The spawner's GUID is stored as text; the Guid constructor throws FormatException if
			// the string read here is not a valid GUID, including an empty one.
			inst.SpawnerHandle = new GameObjectHandle(new System.Guid(reader.ReadString()));
			inst.TriggerAction = (Breakable.WaveTriggerAction)reader.ReadInt32();
			inst.TriggerAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			// Last Breakable field, so after this the reader sits just past this object's data.
			inst.UseGravity = reader.ReadBoolean();
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
			// Base fields are written before Breakable's own, the same order Read expects.
			base.Write(writer, obj, writeType);
			// Throws InvalidCastException for any object that is not a Breakable.
			Breakable inst = (Breakable)obj;

			writer.Write((int)inst.AttackEvent);
			writer.Write((int)inst.AttackEvent2);
			BinaryContentManager.Singleton.Save(writer, inst.AttackOnDeath);
			BinaryContentManager.Singleton.Save(writer, inst.AttackOnDeath2);
			writer.Write(inst.AttackOnDeathShoot);
			writer.Write(inst.AttackRadius);
			// Components go out one float each; the X, Y, Z order must match the reads in Read.
			writer.Write(inst.AttackRadiusOffset.X);
			writer.Write(inst.AttackRadiusOffset.Y);
			writer.Write(inst.AttackRadiusOffset.Z);
			writer.Write(inst.AttackRadiusPlayer);
			writer.Write((int)inst.AttackTargets);
			writer.Write(inst.BlinkDuringDeath);
			writer.Write(inst.BlockWaveCompletion);
			BinaryContentManager.Singleton.Save(writer, inst.BumpAnimation);
			// The Single cast makes each bound take exactly four bytes, matching ReadSingle in
			// Read.
			writer.Write((Single)inst.BumpBlinkAwayDelay.Min);
			writer.Write((Single)inst.BumpBlinkAwayDelay.Max);
			writer.Write((Single)inst.BumpBounceAngleRandomness.Min);
			writer.Write((Single)inst.BumpBounceAngleRandomness.Max);
			writer.Write((Single)inst.BumpBounceCount.Min);
			writer.Write((Single)inst.BumpBounceCount.Max);
			writer.Write(inst.BumpBounceDecelXY);
			writer.Write(inst.BumpBounceHorizontalReboundMultiplier.X);
			writer.Write(inst.BumpBounceHorizontalReboundMultiplier.Y);
			writer.Write(inst.BumpBounceHorizontalReboundMultiplier.Z);
			writer.Write(inst.BumpBounceVerticalReboundExtraFactor);
			writer.Write(inst.BumpBounceVerticalReboundMinSpeedX);
			writer.Write(inst.BumpBounceVerticalReboundMultiplierXY);
			writer.Write((Single)inst.BumpBounceVerticalReboundZ.Min);
			writer.Write((Single)inst.BumpBounceVerticalReboundZ.Max);
			writer.Write(inst.BumpDisappearDuration);
			writer.Write(inst.BumpEnabled);
			writer.Write(inst.BumpLaunchImpulseXY);
			writer.Write(inst.BumpLaunchImpulseZ);
			// BumpZone is written as four Int32 values in X, Y, Width, Height order.
			writer.Write(inst.BumpZone.X);
			writer.Write(inst.BumpZone.Y);
			writer.Write(inst.BumpZone.Width);
			writer.Write(inst.BumpZone.Height);
			writer.Write(inst.CanOnlyBreakOnGround);
			writer.Write(inst.ColorFlashFrequency);
			// Color channels are written as single bytes, R, G, B, A.
			writer.Write(inst.ColorFlashOnDeath.R);
			writer.Write(inst.ColorFlashOnDeath.G);
			writer.Write(inst.ColorFlashOnDeath.B);
			writer.Write(inst.ColorFlashOnDeath.A);
			BinaryContentManager.Singleton.Save(writer, inst.CooldownAnimation);
			writer.Write(inst.CooldownAnimationDuration);
			BinaryContentManager.Singleton.Save(writer, inst.DeathAnimation);
			writer.Write(inst.DeathAnimationDuration);
			writer.Write(inst.DeathHorizontalImpulse.Speed);
			writer.Write(inst.DeathHorizontalImpulse.Deceleration);
			writer.Write(inst.DeathVerticalSpeed);
			writer.Write((int)inst.DespawnEvent);
			writer.Write(inst.DieOnLanding);
			writer.Write(inst.DisableRepulseOnX);
			writer.Write(inst.DisableRepulseOnY);
			writer.Write(inst.FaceHitOnDeath);
			BinaryContentManager.Singleton.Save(writer, inst.FallAnim);
			writer.Write(inst.HurtTintedColor.R);
			writer.Write(inst.HurtTintedColor.G);
			writer.Write(inst.HurtTintedColor.B);
			writer.Write(inst.HurtTintedColor.A);
			writer.Write(inst.IgnoreEnemyProjectile);
			writer.Write(inst.IsPlayfield);
			BinaryContentManager.Singleton.Save(writer, inst.LandingAnim);
			BinaryContentManager.Singleton.Save(writer, inst.LandingSound);
			writer.Write(inst.ManualAnimationOffset.X);
			writer.Write(inst.ManualAnimationOffset.Y);
			writer.Write(inst.ManualAnimationOffset.Z);
			// BinaryWriter.Write(string) throws on null, so a missing path is written as an empty
			// string instead.
			writer.Write((inst.PickupPath == null) ? "" : inst.PickupPath);
			writer.Write((int)inst.PickupSpawnEvent);
			BinaryContentManager.Singleton.Save(writer, inst.PostDeathAnimation);
			writer.Write(inst.PostDeathAnimationDuration);
			writer.Write(inst.PostDeathFXInheritFlip);
			// Same null-to-empty substitution as PickupPath, so a null effect path also reads back
			// as "".
			writer.Write((inst.PostDeathFXPath == null) ? "" : inst.PostDeathFXPath);
			writer.Write(inst.PostDeathResetToIdle);
			BinaryContentManager.Singleton.Save(writer, inst.PostDeathSound);
			BinaryContentManager.Singleton.Save(writer, inst.PreDeathAnimation);
			writer.Write(inst.PreDeathAnimationDuration);
			BinaryContentManager.Singleton.Save(writer, inst.PreDeathSound);
			writer.Write((int)inst.RemoveShadowEvent);
			BinaryContentManager.Singleton.Save(writer, inst.SpawnAnim);
			// Guid.ToString uses the default hyphenated format, which the Guid(string) constructor
			// in Read parses back.
			writer.Write(inst.SpawnerHandle.ID.ToString());
			writer.Write((int)inst.TriggerAction);
			BinaryContentManager.Singleton.Save(writer, inst.TriggerAnim);
			// Last Breakable field; adding a field means adding it at the same position in both
			// Write and Read.
			writer.Write(inst.UseGravity);
        }

		public override List<string> GetDependencies(object obj)
        {
			Breakable inst = (Breakable)obj;

			// The base list is extended in place, so base entries come first and Breakable's
			// entries follow.
			List<string> dependencies = base.GetDependencies(obj);
			// Adds this read-writer's own type and the enum types that Read and Write carry as
			// plain Int32 values.
			dependencies.Add(typeof(BreakableReadWriter).AssemblyQualifiedName);
			dependencies.Add(typeof(Breakable.BreakableDeathState).AssemblyQualifiedName);
			dependencies.Add(typeof(AttackTargetType).AssemblyQualifiedName);
			dependencies.Add(typeof(Breakable.WaveTriggerAction).AssemblyQualifiedName);
			return dependencies;
        }
    }
}
