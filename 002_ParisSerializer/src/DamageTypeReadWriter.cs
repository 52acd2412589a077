/*
 * Reads and writes a DamageType as a flat sequence of primitives after the base class's data: FX
 * paths with their pool sizes, a run of boolean switches, the elemental flags as Int32, durations
 * as floats, the name, and the pushback impulse split into speed and deceleration. Read consumes
 * the fields in exactly the order Write produces them, so the two lists must change together.
 * GetDependencies adds this writer and the elemental flag enum.
 */
using System;
using System.Collections.Generic;
using Paris.Game.System.Attacks;
using Paris.Game.System.Attacks;
using Paris.Engine.Data;
using Paris.Game.System.Attacks;
using Paris.Engine.BinaryContent;
using System.IO;

namespace ParisSerializer {
	public class DamageTypeReadWriter : BinaryReadWriter {
		public override string LinkedClass() {
			return typeof( Paris.Game.System.Attacks.DamageType ).AssemblyQualifiedName;
		}
		
		public override int VERSION {
			get {
				return -2060134047;
			}
		}
		
		public override void Read( BinaryReader reader, ref object obj ) {
			if( obj == null ) {
				obj = new Paris.Game.System.Attacks.DamageType(  );
			}
			base.Read( reader, ref obj );
			var target = (Paris.Game.System.Attacks.DamageType)obj;
			target.BurningFXPath = reader.ReadString(  );
			target.BurningFXPoolSize = reader.ReadInt32(  );
			// Each boolean takes a single byte in the stream, while the pool sizes take four.
			target.CanBeBlocked = reader.ReadBoolean(  );
			target.CanBeParried = reader.ReadBoolean(  );
			target.CanInflictCosmicHold = reader.ReadBoolean(  );
			target.CanInflictSlowed = reader.ReadBoolean(  );
			target.CanKO = reader.ReadBoolean(  );
			target.CanSlowColorFlash = reader.ReadBoolean(  );
			target.CosmicHoldFXPath = reader.ReadString(  );
			target.CosmicHoldFXPoolSize = reader.ReadInt32(  );
			target.DoesKnockdown = reader.ReadBoolean(  );
			// The elemental flags are stored as their integer bits, and the cast back restores
			// combined flags unchanged.
			target.Elemental = (Paris.Game.System.Attacks.DamageType.ElementalFlag) reader.ReadInt32(  );
			target.FreezeDuration = reader.ReadSingle(  );
			target.HurtDuration = reader.ReadSingle(  );
			target.HurtDurationFromEnemy = reader.ReadSingle(  );
			target.IsHeavyHit = reader.ReadBoolean(  );
			target.IsShieldBreaker = reader.ReadBoolean(  );
			target.Name = reader.ReadString(  );
			// The impulse is rebuilt from speed then deceleration, the same order Write emits
			// them.
			float PushbackImpulseSpeed = reader.ReadSingle(  );
			float PushbackImpulseDeceleration = reader.ReadSingle(  );
			target.PushbackImpulse = new Paris.Engine.Data.Impulse( PushbackImpulseSpeed,PushbackImpulseDeceleration );
			target.SlowedDuration = reader.ReadSingle(  );
			target.SlowedFXPath = reader.ReadString(  );
			target.SlowedFXPoolSize = reader.ReadInt32(  );
		}
			
		public override void Write( BinaryWriter writer, object obj, Boolean writeType ) {
			base.Write( writer, obj, writeType );
			var source = (Paris.Game.System.Attacks.DamageType)obj;	
			// Null strings are written as empty strings here and for the other paths and the name,
			// so these come back as empty, never null.
			writer.Write( source.BurningFXPath == null ? "" : source.BurningFXPath );
			writer.Write( source.BurningFXPoolSize );
			writer.Write( source.CanBeBlocked );
			writer.Write( source.CanBeParried );
			writer.Write( source.CanInflictCosmicHold );
			writer.Write( source.CanInflictSlowed );
			writer.Write( source.CanKO );
			writer.Write( source.CanSlowColorFlash );
			writer.Write( source.CosmicHoldFXPath == null ? "" : source.CosmicHoldFXPath );
			writer.Write( source.CosmicHoldFXPoolSize );
			writer.Write( source.DoesKnockdown );
			writer.Write( (int)source.Elemental );
			writer.Write( source.FreezeDuration );
			writer.Write( source.HurtDuration );
			writer.Write( source.HurtDurationFromEnemy );
			writer.Write( source.IsHeavyHit );
			writer.Write( source.IsShieldBreaker );
			writer.Write( source.Name == null ? "" : source.Name );
			writer.Write( ((Paris.Engine.Data.Impulse)source.PushbackImpulse).Speed );
			writer.Write( ((Paris.Engine.Data.Impulse)source.PushbackImpulse).Deceleration );
			writer.Write( source.SlowedDuration );
			writer.Write( source.SlowedFXPath == null ? "" : source.SlowedFXPath );
			writer.Write( source.SlowedFXPoolSize );
		}
		
		public override List<String> GetDependencies( object obj) {
			var target = (Paris.Game.System.Attacks.DamageType)obj;
			var dependencies = base.GetDependencies( obj );
			dependencies.Add( typeof( DamageTypeReadWriter ).AssemblyQualifiedName );
			dependencies.Add( typeof( Paris.Game.System.Attacks.DamageType.ElementalFlag ).AssemblyQualifiedName );
			return dependencies;
		}
	}
}
