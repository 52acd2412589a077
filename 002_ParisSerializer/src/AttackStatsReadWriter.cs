/*
 * Defines the binary layout of AttackStats, which the melee and projectile writers extend by
 * calling into it first. Write emits every field in a fixed order: mostly raw primitives, enums as
 * Int32, two composite values split into their float parts, the Guid as a string, and two ID
 * fields delegated to the content manager. Read mirrors that order one for one. Because subclasses
 * append after this block, reordering or adding fields here shifts every derived layout too.
 */
using System;
using System.Collections.Generic;
using Paris.Game.Attacks;
using Paris.Engine.BinaryContent;
using System.IO;
using Paris.Game.Attacks;
using Paris.Game.Attacks;
using Paris.Engine.Damage;
using Paris.Game.Attacks;
using Paris.Game.Attacks;
using Paris.Engine.Damage;

namespace ParisSerializer {
	public class AttackStatsReadWriter : BinaryReadWriter {
		public override string LinkedClass() {
			return typeof( Paris.Game.Attacks.AttackStats ).AssemblyQualifiedName;
		}
		
		public override int VERSION {
			get {
				return -1396391125;
			}
		}
		
		public override void Read( BinaryReader reader, ref object obj ) {
			// Derived readers create their own type before calling here, so this branch only
			// builds an AttackStats when this is the most derived reader.
			if( obj == null ) {
				obj = new Paris.Game.Attacks.AttackStats(  );
			}
			base.Read( reader, ref obj );
			var target = (Paris.Game.Attacks.AttackStats)obj;
			target.AttackerEffect = (Paris.Game.Attacks.AttackerEffectType) reader.ReadInt32(  );
			target.AttackerHorizontalSpeedFactorOnHit = reader.ReadSingle(  );
			target.AttackerVerticalImpulseOnHit = reader.ReadSingle(  );
			target.CameraShakeDuration = reader.ReadSingle(  );
			// The Vector2 is stored as X then Y, matching the order Write uses.
			float CameraShakeIntensityX = reader.ReadSingle(  );
			float CameraShakeIntensityY = reader.ReadSingle(  );
			target.CameraShakeIntensity = new Microsoft.Xna.Framework.Vector2( CameraShakeIntensityX,CameraShakeIntensityY );
			target.CosmicHoldDuration = reader.ReadSingle(  );
			target.Damage = reader.ReadSingle(  );
			target.DamagePlayer = reader.ReadSingle(  );
			// DamageFlag bits come back exactly as the stored integer, so combined flags survive
			// the round trip.
			target.DamageProperties = (Paris.Engine.Damage.DamageFlag) reader.ReadInt32(  );
			target.DamageType = (Paris.Game.Attacks.DamageTypeID) BinaryContentManager.Singleton.Read( reader );
			float DepthMin = reader.ReadSingle(  );
			float DepthMax = reader.ReadSingle(  );
			// Depth is rebuilt from Min then Max; for example, stored values 0.5 and 2.0 give a
			// range of 0.5 to 2.0.
			target.Depth = new Paris.Engine.Types.Range( (Single)DepthMin,(Single)DepthMax );
			target.EnergyDrain = reader.ReadInt32(  );
			target.HitDirectionType = (Paris.Game.Attacks.HitDirectionReaction) reader.ReadInt32(  );
			// The ID arrives as the Guid string written by ToString, and a malformed string makes
			// the Guid constructor throw.
			target.ID = new System.Guid(  reader.ReadString() );
			target.IsUsedForGrabDetection = reader.ReadBoolean(  );
			target.KnockdownType = (Paris.Game.System.Attacks.KnockdownTypeID) BinaryContentManager.Singleton.Read( reader );
			target.MultiHitBossOnly = reader.ReadBoolean(  );
			target.MultiHitCount = reader.ReadInt32(  );
			target.MultiHitDelay = reader.ReadSingle(  );
			target.MultiHitInfinite = reader.ReadBoolean(  );
			target.Name = reader.ReadString(  );
			target.Reaction = (Paris.Engine.Damage.DamageReaction) reader.ReadInt32(  );
		}
			
		public override void Write( BinaryWriter writer, object obj, Boolean writeType ) {
			base.Write( writer, obj, writeType );
			var source = (Paris.Game.Attacks.AttackStats)obj;	
			writer.Write( (Int32)source.AttackerEffect );
			writer.Write( source.AttackerHorizontalSpeedFactorOnHit );
			writer.Write( source.AttackerVerticalImpulseOnHit );
			writer.Write( source.CameraShakeDuration );
			writer.Write( ((Microsoft.Xna.Framework.Vector2)source.CameraShakeIntensity).X );
			writer.Write( ((Microsoft.Xna.Framework.Vector2)source.CameraShakeIntensity).Y );
			writer.Write( source.CosmicHoldDuration );
			writer.Write( source.Damage );
			writer.Write( source.DamagePlayer );
			writer.Write( (int)source.DamageProperties );
			BinaryContentManager.Singleton.Save( writer,source.DamageType,null );
			writer.Write( ((Paris.Engine.Types.Range)source.Depth).Min );
			writer.Write( ((Paris.Engine.Types.Range)source.Depth).Max );
			writer.Write( source.EnergyDrain );
			writer.Write( (int)source.HitDirectionType );
			writer.Write( source.ID.ToString(  ) );
			writer.Write( source.IsUsedForGrabDetection );
			BinaryContentManager.Singleton.Save( writer,source.KnockdownType,null );
			writer.Write( source.MultiHitBossOnly );
			writer.Write( source.MultiHitCount );
			writer.Write( source.MultiHitDelay );
			writer.Write( source.MultiHitInfinite );
			// A null Name is written as an empty string, so after reading it comes back as empty
			// rather than null.
			writer.Write( source.Name == null ? "" : source.Name );
			writer.Write( (int)source.Reaction );
		}
		
		public override List<String> GetDependencies( object obj) {
			var target = (Paris.Game.Attacks.AttackStats)obj;
			var dependencies = base.GetDependencies( obj );
			// Lists this writer and the four enum types it stores as integers, on top of the base
			// list.
			dependencies.Add( typeof( AttackStatsReadWriter ).AssemblyQualifiedName );
			dependencies.Add( typeof( Paris.Game.Attacks.AttackerEffectType ).AssemblyQualifiedName );
			dependencies.Add( typeof( Paris.Engine.Damage.DamageFlag ).AssemblyQualifiedName );
			dependencies.Add( typeof( Paris.Game.Attacks.HitDirectionReaction ).AssemblyQualifiedName );
			dependencies.Add( typeof( Paris.Engine.Damage.DamageReaction ).AssemblyQualifiedName );
			return dependencies;
		}
	}
}
