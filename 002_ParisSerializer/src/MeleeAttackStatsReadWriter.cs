/*
 * Adds the melee-specific part of an attack's binary layout on top of the base AttackStats block.
 * After the base data it stores six animation groups as nested objects, then reach and
 * displacement settings, an inline list of projectile steps, and finally the vertical impulse. The
 * enemy and player writers call into this class before appending their own fields, so its layout
 * sits in the middle of theirs. Read must consume exactly what Write emits, in order, including
 * the per-step fields inside the loop.
 */
using System;
using Paris.Game.Attacks;
using Paris.Game.Attacks;
using Paris.Game.Attacks;
using Paris.Game.Attacks;
using Paris.Game.Attacks;
using Paris.Game.Attacks;
using System.Collections.Generic;
using Paris.Engine.Data;
using Paris.Engine.Data;
using Paris.Game.Attacks;
using Microsoft.Xna.Framework;
using Paris.Game.System.Attacks;
using System.Collections.Generic;
using Paris.Engine.BinaryContent;
using System.IO;

namespace ParisSerializer {
	public class MeleeAttackStatsReadWriter : AttackStatsReadWriter {
		public override string LinkedClass() {
			return typeof( Paris.Game.Attacks.MeleeAttackStats ).AssemblyQualifiedName;
		}
		
		public override int VERSION {
			get {
				return 2010369166;
			}
		}
		
		public override void Read( BinaryReader reader, ref object obj ) {
			// This is only reached when this is the most derived reader; the enemy and player
			// readers supply their own instance first.
			if( obj == null ) {
				obj = new Paris.Game.Attacks.MeleeAttackStats(  );
			}
			base.Read( reader, ref obj );
			var target = (Paris.Game.Attacks.MeleeAttackStats)obj;
			// Each animation group is a full nested object, decoded by the content manager and
			// cast; its layout comes from the animation group writer.
			target.AnimAerial = (Paris.Game.Attacks.AttackAnimationGroup) BinaryContentManager.Singleton.Read( reader );
			target.AnimAerial2 = (Paris.Game.Attacks.AttackAnimationGroup) BinaryContentManager.Singleton.Read( reader );
			target.AnimMoving = (Paris.Game.Attacks.AttackAnimationGroup) BinaryContentManager.Singleton.Read( reader );
			target.AnimMoving2 = (Paris.Game.Attacks.AttackAnimationGroup) BinaryContentManager.Singleton.Read( reader );
			target.AnimNormal = (Paris.Game.Attacks.AttackAnimationGroup) BinaryContentManager.Singleton.Read( reader );
			target.AnimNormal2 = (Paris.Game.Attacks.AttackAnimationGroup) BinaryContentManager.Singleton.Read( reader );
			target.AttackerVerticalGravityFactor = reader.ReadSingle(  );
			target.AttackerVerticalMovementEnabledAntic = reader.ReadBoolean(  );
			target.AttackerVerticalMovementEnabledDelivery = reader.ReadBoolean(  );
			target.AttackerVerticalSpeedZ = reader.ReadSingle(  );
			target.AttackReachAddsProjectile = reader.ReadBoolean(  );
			target.AttackReachOverrideEnabled = reader.ReadBoolean(  );
			// The override rectangle is four Int32 values in X, Y, Width, Height order; for
			// example, 10, 0, 40, 20 becomes a 40 by 20 box at (10, 0).
			int AttackReachOverrideValueX = reader.ReadInt32(  );
			int AttackReachOverrideValueY = reader.ReadInt32(  );
			int AttackReachOverrideValueWidth = reader.ReadInt32(  );
			int AttackReachOverrideValueHeight = reader.ReadInt32(  );
			target.AttackReachOverrideValue = new Microsoft.Xna.Framework.Rectangle( AttackReachOverrideValueX,AttackReachOverrideValueY,AttackReachOverrideValueWidth,AttackReachOverrideValueHeight );
			target.BypassGroundCheckForDisplacement = reader.ReadBoolean(  );
			target.DisplacementStopOnImpact = reader.ReadBoolean(  );
			target.DisplacementWhenStationary = reader.ReadBoolean(  );
			target.HardStopOnStart = reader.ReadBoolean(  );
			target.HomingLength = reader.ReadSingle(  );
			target.HomingRadius = reader.ReadSingle(  );
			// The horizontal impulse is rebuilt from its speed then its deceleration.
			float HorizontalDisplacementSpeed = reader.ReadSingle(  );
			float HorizontalDisplacementDeceleration = reader.ReadSingle(  );
			target.HorizontalDisplacement = new Paris.Engine.Data.Impulse( HorizontalDisplacementSpeed,HorizontalDisplacementDeceleration );
			target.KeepCurrentSpeedDuringAntic = reader.ReadBoolean(  );
			target.KeepCurrentSpeedIfFromCombo = reader.ReadBoolean(  );
			// A count prefix tells how many steps follow. With 0, the loop is skipped and the
			// vertical impulse is read next.
			int ProjectileAttackStepsSize = reader.ReadInt32(  );
			for(int i_ = 0; i_ < ProjectileAttackStepsSize; i_++ ) {
				// Steps are built fresh and appended to the existing list. Each holds a direction,
				// an offset, a nested projectile attack ID and a range adjustment.
				var item = new Paris.Game.Attacks.ProjectileAttackStep(  );
				float ProjectileAttackStepsDirectionX = reader.ReadSingle(  );
				float ProjectileAttackStepsDirectionY = reader.ReadSingle(  );
				float ProjectileAttackStepsDirectionZ = reader.ReadSingle(  );
				item.Direction = new Microsoft.Xna.Framework.Vector3( ProjectileAttackStepsDirectionX,ProjectileAttackStepsDirectionY,ProjectileAttackStepsDirectionZ );
				float ProjectileAttackStepsOffsetX = reader.ReadSingle(  );
				float ProjectileAttackStepsOffsetY = reader.ReadSingle(  );
				float ProjectileAttackStepsOffsetZ = reader.ReadSingle(  );
				item.Offset = new Microsoft.Xna.Framework.Vector3( ProjectileAttackStepsOffsetX,ProjectileAttackStepsOffsetY,ProjectileAttackStepsOffsetZ );
				// The projectile attack ID is a nested object handled by the content manager, not
				// inline primitives.
				item.ProjectileAttackID = (Paris.Game.System.Attacks.DerivedAttackID<Paris.Game.Attacks.ProjectileAttackStats>) BinaryContentManager.Singleton.Read( reader );
				item.RangeAdjustment = reader.ReadInt32(  );
				target.ProjectileAttackSteps.Add( item );
			}
			// The vertical impulse is the last melee field, so derived readers start right after
			// it.
			float VerticalDisplacementSpeed = reader.ReadSingle(  );
			float VerticalDisplacementDeceleration = reader.ReadSingle(  );
			target.VerticalDisplacement = new Paris.Engine.Data.Impulse( VerticalDisplacementSpeed,VerticalDisplacementDeceleration );
		}
			
		public override void Write( BinaryWriter writer, object obj, Boolean writeType ) {
			base.Write( writer, obj, writeType );
			var source = (Paris.Game.Attacks.MeleeAttackStats)obj;	
			BinaryContentManager.Singleton.Save( writer,source.AnimAerial,null );
			BinaryContentManager.Singleton.Save( writer,source.AnimAerial2,null );
			BinaryContentManager.Singleton.Save( writer,source.AnimMoving,null );
			BinaryContentManager.Singleton.Save( writer,source.AnimMoving2,null );
			BinaryContentManager.Singleton.Save( writer,source.AnimNormal,null );
			BinaryContentManager.Singleton.Save( writer,source.AnimNormal2,null );
			writer.Write( source.AttackerVerticalGravityFactor );
			writer.Write( source.AttackerVerticalMovementEnabledAntic );
			writer.Write( source.AttackerVerticalMovementEnabledDelivery );
			writer.Write( source.AttackerVerticalSpeedZ );
			writer.Write( source.AttackReachAddsProjectile );
			writer.Write( source.AttackReachOverrideEnabled );
			// The four rectangle parts are written in the same X, Y, Width, Height order that Read
			// reassembles.
			writer.Write( source.AttackReachOverrideValue.X );
			writer.Write( source.AttackReachOverrideValue.Y );
			writer.Write( source.AttackReachOverrideValue.Width );
			writer.Write( source.AttackReachOverrideValue.Height );
			writer.Write( source.BypassGroundCheckForDisplacement );
			writer.Write( source.DisplacementStopOnImpact );
			writer.Write( source.DisplacementWhenStationary );
			writer.Write( source.HardStopOnStart );
			writer.Write( source.HomingLength );
			writer.Write( source.HomingRadius );
			writer.Write( ((Paris.Engine.Data.Impulse)source.HorizontalDisplacement).Speed );
			writer.Write( ((Paris.Engine.Data.Impulse)source.HorizontalDisplacement).Deceleration );
			writer.Write( source.KeepCurrentSpeedDuringAntic );
			writer.Write( source.KeepCurrentSpeedIfFromCombo );
			// Each step costs 28 bytes of inline primitives (six floats and one int) plus its
			// nested ID. Two steps therefore add 56 bytes plus two IDs after the 4-byte count.
			writer.Write ( source.ProjectileAttackSteps.Count );
			for( int i_=0; i_ < source.ProjectileAttackSteps.Count; i_++ ) {
				writer.Write( source.ProjectileAttackSteps[i_].Direction.X );
				writer.Write( source.ProjectileAttackSteps[i_].Direction.Y );
				writer.Write( source.ProjectileAttackSteps[i_].Direction.Z );
				writer.Write( source.ProjectileAttackSteps[i_].Offset.X );
				writer.Write( source.ProjectileAttackSteps[i_].Offset.Y );
				writer.Write( source.ProjectileAttackSteps[i_].Offset.Z );
				// Saved through the content manager so Read can decode it with the same call it
				// uses for other nested objects.
				BinaryContentManager.Singleton.Save( writer, source.ProjectileAttackSteps[i_].ProjectileAttackID, null );
				writer.Write( source.ProjectileAttackSteps[i_].RangeAdjustment );
			}
			writer.Write( source.VerticalDisplacement.Speed );
			writer.Write( source.VerticalDisplacement.Deceleration );
		}
		
		public override List<String> GetDependencies( object obj) {
			var target = (Paris.Game.Attacks.MeleeAttackStats)obj;
			var dependencies = base.GetDependencies( obj );
			// Adds this writer to the base list, which already includes the attack stats writer
			// and its enum types.
			dependencies.Add( typeof( MeleeAttackStatsReadWriter ).AssemblyQualifiedName );
			return dependencies;
		}
	}
}
