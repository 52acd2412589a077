/*
 * Serializes a projectile attack as the base AttackStats block followed by projectile motion and
 * spawning data. That data holds three Vector3 values, each stored as X, Y, Z floats, plus several
 * flags, a gravity factor, the projectile path with its pool size, and the reach. This class
 * derives directly from the attack stats writer, not the melee one, so a projectile stream carries
 * no animation groups or steps. Read rebuilds each vector from three consecutive floats in the
 * same order Write emits them.
 */
using System;
using Paris.Game.Attacks;
using Paris.Game.Attacks;
using Paris.Game.Attacks;
using Paris.Game.Attacks;
using Paris.Game.Attacks;
using Paris.Game.Attacks;
using Paris.Game.Attacks;
using System.Collections.Generic;
using Paris.Engine.BinaryContent;
using System.IO;

namespace ParisSerializer {
	public class ProjectileAttackStatsReadWriter : AttackStatsReadWriter {
		public override string LinkedClass() {
			return typeof( Paris.Game.Attacks.ProjectileAttackStats ).AssemblyQualifiedName;
		}
		
		public override int VERSION {
			get {
				return 245013396;
			}
		}
		
		public override void Read( BinaryReader reader, ref object obj ) {
			if( obj == null ) {
				// The projectile type is created here so the base reader fills this instance.
				obj = new Paris.Game.Attacks.ProjectileAttackStats(  );
			}
			base.Read( reader, ref obj );
			var target = (Paris.Game.Attacks.ProjectileAttackStats)obj;
			// Acceleration is rebuilt from three floats read in X, Y, Z order, 12 bytes in all;
			// MaxSpeed and Speed follow the same pattern.
			float AccelerationX = reader.ReadSingle(  );
			float AccelerationY = reader.ReadSingle(  );
			float AccelerationZ = reader.ReadSingle(  );
			target.Acceleration = new Microsoft.Xna.Framework.Vector3( AccelerationX,AccelerationY,AccelerationZ );
			target.ApplyGameGravityAndMaxSpeed = reader.ReadBoolean(  );
			target.CanFriendlyFire = reader.ReadBoolean(  );
			target.CanHurtOwner = reader.ReadBoolean(  );
			target.GravityFactor = reader.ReadSingle(  );
			target.IsProjectileDirFromMaxSpeed = reader.ReadBoolean(  );
			float MaxSpeedX = reader.ReadSingle(  );
			float MaxSpeedY = reader.ReadSingle(  );
			float MaxSpeedZ = reader.ReadSingle(  );
			target.MaxSpeed = new Microsoft.Xna.Framework.Vector3( MaxSpeedX,MaxSpeedY,MaxSpeedZ );
			// A path saved as null comes back as an empty string, since Write replaces null with
			// an empty string.
			target.ProjectilePath = reader.ReadString(  );
			target.ProjectilePoolSize = reader.ReadInt32(  );
			target.Reach = reader.ReadInt32(  );
			target.ReuseDamageID = reader.ReadBoolean(  );
			float SpeedX = reader.ReadSingle(  );
			float SpeedY = reader.ReadSingle(  );
			float SpeedZ = reader.ReadSingle(  );
			target.Speed = new Microsoft.Xna.Framework.Vector3( SpeedX,SpeedY,SpeedZ );
		}
			
		public override void Write( BinaryWriter writer, object obj, Boolean writeType ) {
			base.Write( writer, obj, writeType );
			var source = (Paris.Game.Attacks.ProjectileAttackStats)obj;	
			writer.Write( ((Microsoft.Xna.Framework.Vector3)source.Acceleration).X );
			writer.Write( ((Microsoft.Xna.Framework.Vector3)source.Acceleration).Y );
			writer.Write( ((Microsoft.Xna.Framework.Vector3)source.Acceleration).Z );
			writer.Write( source.ApplyGameGravityAndMaxSpeed );
			writer.Write( source.CanFriendlyFire );
			writer.Write( source.CanHurtOwner );
			writer.Write( source.GravityFactor );
			writer.Write( source.IsProjectileDirFromMaxSpeed );
			writer.Write( ((Microsoft.Xna.Framework.Vector3)source.MaxSpeed).X );
			writer.Write( ((Microsoft.Xna.Framework.Vector3)source.MaxSpeed).Y );
			writer.Write( ((Microsoft.Xna.Framework.Vector3)source.MaxSpeed).Z );
			// The pool size and reach follow the path as Int32 values, then the damage-ID reuse
			// flag as one byte.
			writer.Write( source.ProjectilePath == null ? "" : source.ProjectilePath );
			writer.Write( source.ProjectilePoolSize );
			writer.Write( source.Reach );
			writer.Write( source.ReuseDamageID );
			writer.Write( ((Microsoft.Xna.Framework.Vector3)source.Speed).X );
			writer.Write( ((Microsoft.Xna.Framework.Vector3)source.Speed).Y );
			writer.Write( ((Microsoft.Xna.Framework.Vector3)source.Speed).Z );
		}
		
		public override List<String> GetDependencies( object obj) {
			var target = (Paris.Game.Attacks.ProjectileAttackStats)obj;
			var dependencies = base.GetDependencies( obj );
			// Adds this writer to the list built by the attack stats writer.
			dependencies.Add( typeof( ProjectileAttackStatsReadWriter ).AssemblyQualifiedName );
			return dependencies;
		}
	}
}
