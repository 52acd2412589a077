/*
 * Appends the player-only attack fields after the melee and base attack stats layout: two Int32
 * costs, two cancel flags and two vacuum floats. Both Read and Write delegate up the chain first,
 * so these fields always come last in a player attack's stream.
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
	public class PlayerAttackStatsReadWriter : MeleeAttackStatsReadWriter {
		public override string LinkedClass() {
			return typeof( Paris.Game.Attacks.PlayerAttackStats ).AssemblyQualifiedName;
		}
		
		public override int VERSION {
			get {
				return -885336248;
			}
		}
		
		public override void Read( BinaryReader reader, ref object obj ) {
			if( obj == null ) {
				// Creating the player type here, before delegating, makes the melee and base
				// readers fill this object rather than build their own.
				obj = new Paris.Game.Attacks.PlayerAttackStats(  );
			}
			base.Read( reader, ref obj );
			var target = (Paris.Game.Attacks.PlayerAttackStats)obj;
			// The fixed tail is 4 + 4 + 1 + 1 + 4 + 4 = 18 bytes: two ints, two one-byte booleans
			// and two floats.
			target.AmmoCost = reader.ReadInt32(  );
			target.EnergyCost = reader.ReadInt32(  );
			target.IsCancelable = reader.ReadBoolean(  );
			target.IsJumpCancellable = reader.ReadBoolean(  );
			target.VacuumForce = reader.ReadSingle(  );
			target.VacuumRadius = reader.ReadSingle(  );
		}
			
		public override void Write( BinaryWriter writer, object obj, Boolean writeType ) {
			base.Write( writer, obj, writeType );
			var source = (Paris.Game.Attacks.PlayerAttackStats)obj;	
			// The write order here must stay identical to the read order above.
			writer.Write( source.AmmoCost );
			writer.Write( source.EnergyCost );
			writer.Write( source.IsCancelable );
			writer.Write( source.IsJumpCancellable );
			writer.Write( source.VacuumForce );
			writer.Write( source.VacuumRadius );
		}
		
		public override List<String> GetDependencies( object obj) {
			var target = (Paris.Game.Attacks.PlayerAttackStats)obj;
			var dependencies = base.GetDependencies( obj );
			// The list carries the melee and base entries plus this writer.
			dependencies.Add( typeof( PlayerAttackStatsReadWriter ).AssemblyQualifiedName );
			return dependencies;
		}
	}
}
