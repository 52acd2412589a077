/*
 * Extends the melee attack layout with four enemy-only fields: the grab flag, the minimum grab
 * duration as a float, and two targeting booleans. Read and Write first delegate to the melee
 * writer, which in turn runs the attack stats writer, so these fields are the last in the stream.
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
	public class EnemyAttackStatsReadWriter : MeleeAttackStatsReadWriter {
		public override string LinkedClass() {
			return typeof( Paris.Game.Attacks.EnemyAttackStats ).AssemblyQualifiedName;
		}
		
		public override int VERSION {
			get {
				return -2111755973;
			}
		}
		
		public override void Read( BinaryReader reader, ref object obj ) {
			if( obj == null ) {
				// The enemy type is created here before delegating, so the melee and base readers
				// fill this instance instead of making their own.
				obj = new Paris.Game.Attacks.EnemyAttackStats(  );
			}
			base.Read( reader, ref obj );
			var target = (Paris.Game.Attacks.EnemyAttackStats)obj;
			// The tail is 7 bytes: one byte for each of the three booleans plus four for the
			// float.
			target.CanInitiateGrab = reader.ReadBoolean(  );
			target.MinimumGrabDuration = reader.ReadSingle(  );
			target.ShouldChangeTargetOnStart = reader.ReadBoolean(  );
			target.ShouldFaceTarget = reader.ReadBoolean(  );
		}
			
		public override void Write( BinaryWriter writer, object obj, Boolean writeType ) {
			base.Write( writer, obj, writeType );
			var source = (Paris.Game.Attacks.EnemyAttackStats)obj;	
			writer.Write( source.CanInitiateGrab );
			writer.Write( source.MinimumGrabDuration );
			writer.Write( source.ShouldChangeTargetOnStart );
			writer.Write( source.ShouldFaceTarget );
		}
		
		public override List<String> GetDependencies( object obj) {
			var target = (Paris.Game.Attacks.EnemyAttackStats)obj;
			var dependencies = base.GetDependencies( obj );
			// The inherited list already holds the melee and base entries; this writer is added on
			// top.
			dependencies.Add( typeof( EnemyAttackStatsReadWriter ).AssemblyQualifiedName );
			return dependencies;
		}
	}
}
