/*
 * Serializes a ShotProjectile: after the generic projectile fields, it stores animation IDs for
 * each phase and direction with their flip flags, the shadow settings and a few behaviour
 * switches. Animation IDs go through the shared BinaryContentManager singleton, which saves and
 * reads them as objects. Flags, the scale vector and the shadow enum use BinaryWriter and
 * BinaryReader directly. The stream carries no field names, so Read and Write must list fields in
 * the same order. The burst and hammer readers append their data after this block.
 */
using System.Collections.Generic;
using System.IO;

using Paris;
using Paris.Game;
using Paris.Engine;
using Paris.Game.Actor;
using Paris.Game.Effects;
using Paris.Engine.Graphics;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
	public class ShotProjectileReadWriter : ProjectileReadWriter
	{
		#region Overrides
		public override string LinkedClass()
		{
			return typeof(ShotProjectile).AssemblyQualifiedName;
		}
		public override int VERSION
		{
			get
			{
				return -188794938;
			}
		}
		public override void Read(BinaryReader reader, ref object obj)
		{
			// The instance is created here only when no derived reader has supplied one, so
			// subclasses keep their own type.
			if (obj == null) { obj = new ShotProjectile(); }
			base.Read(reader, ref obj);
			var o = (ShotProjectile)obj;
			// Read returns an object that is cast back to AnimationID. It must line up with the
			// Save call at the same position in Write; a mismatch breaks the cast or shifts every
			// later read.
			o.ActiveAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			o.ActiveAnimationReverseOnFlip = reader.ReadBoolean();
			o.ActiveDiagonalDownAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			o.ActiveDiagonalDownAnimationVerticalFlip = reader.ReadBoolean();
			o.ActiveDiagonalUpAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			o.ActiveVerticalDownAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			o.ActiveVerticalDownAnimationVerticalFlip = reader.ReadBoolean();
			o.ActiveVerticalUpAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			o.BlobAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			o.DeathAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			o.DeathGroundAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			o.IsStrictly2D = reader.ReadBoolean();
			o.PostDeathAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			o.PreActiveAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			o.PreActiveAnimationReverseOnFlip = reader.ReadBoolean();
			o.PreActiveDiagonalDownAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			o.PreActiveDiagonalDownAnimationVerticalFlip = reader.ReadBoolean();
			o.PreActiveDiagonalUpAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			o.PreActiveVerticalDownAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			o.PreActiveVerticalDownAnimationVerticalFlip = reader.ReadBoolean();
			o.PreActiveVerticalUpAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			o.RemoveAttackBoxWhenGrounded = reader.ReadBoolean();
			o.RemoveShadowOnDeath = reader.ReadBoolean();
			o.RotateWithThrowDirection = reader.ReadBoolean();
			// After this ID the silhouette scale follows as two floats, X then Y, 8 bytes.
			o.ShadowOverrideAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			{ float x = reader.ReadSingle(); float y = reader.ReadSingle(); o.ShadowSilhouetteCustomScale = new Vector2(x, y); }
			// The shadow type is stored as its underlying int, so a stored 2 decodes to whichever
			// ShadowTypes member has value 2 at load time. Renumbering the enum changes how
			// existing data reads.
			o.ShadowType = (ShadowRenderer.ShadowTypes)(reader.ReadInt32());
			o.StartActiveOnRandomFrame = reader.ReadBoolean();
		}
		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			base.Write(writer, obj, writeType);
			var o = (ShotProjectile)obj;
			// Each Save or Write call here mirrors a Read call above, one for one. A new field has
			// to be inserted at the same position in both methods.
			BinaryContentManager.Singleton.Save(writer, o.ActiveAnimation);
			writer.Write(o.ActiveAnimationReverseOnFlip);
			BinaryContentManager.Singleton.Save(writer, o.ActiveDiagonalDownAnimation);
			writer.Write(o.ActiveDiagonalDownAnimationVerticalFlip);
			BinaryContentManager.Singleton.Save(writer, o.ActiveDiagonalUpAnimation);
			BinaryContentManager.Singleton.Save(writer, o.ActiveVerticalDownAnimation);
			writer.Write(o.ActiveVerticalDownAnimationVerticalFlip);
			BinaryContentManager.Singleton.Save(writer, o.ActiveVerticalUpAnimation);
			BinaryContentManager.Singleton.Save(writer, o.BlobAnimation);
			BinaryContentManager.Singleton.Save(writer, o.DeathAnimation);
			BinaryContentManager.Singleton.Save(writer, o.DeathGroundAnimation);
			writer.Write(o.IsStrictly2D);
			BinaryContentManager.Singleton.Save(writer, o.PostDeathAnimation);
			BinaryContentManager.Singleton.Save(writer, o.PreActiveAnimation);
			writer.Write(o.PreActiveAnimationReverseOnFlip);
			BinaryContentManager.Singleton.Save(writer, o.PreActiveDiagonalDownAnimation);
			writer.Write(o.PreActiveDiagonalDownAnimationVerticalFlip);
			BinaryContentManager.Singleton.Save(writer, o.PreActiveDiagonalUpAnimation);
			BinaryContentManager.Singleton.Save(writer, o.PreActiveVerticalDownAnimation);
			writer.Write(o.PreActiveVerticalDownAnimationVerticalFlip);
			BinaryContentManager.Singleton.Save(writer, o.PreActiveVerticalUpAnimation);
			writer.Write(o.RemoveAttackBoxWhenGrounded);
			writer.Write(o.RemoveShadowOnDeath);
			writer.Write(o.RotateWithThrowDirection);
			BinaryContentManager.Singleton.Save(writer, o.ShadowOverrideAnimation);
			{ writer.Write(o.ShadowSilhouetteCustomScale.X); writer.Write(o.ShadowSilhouetteCustomScale.Y); }
			// The cast to int makes this match the ReadInt32 in Read.
			writer.Write((int)(o.ShadowType));
			writer.Write(o.StartActiveOnRandomFrame);
		}
		public override List<string> GetDependencies(object obj)
		{
			var o = (ShotProjectile)obj;
			var result = new List<string>();
			result.AddRange(base.GetDependencies(obj));
			result.Add(typeof(ShotProjectileReadWriter).AssemblyQualifiedName);
			// The ShadowTypes enum is reported alongside this class because Read and Write encode
			// it directly.
			result.Add(typeof(ShadowRenderer.ShadowTypes).AssemblyQualifiedName);
			return result;
		}
		#endregion
	}
}
