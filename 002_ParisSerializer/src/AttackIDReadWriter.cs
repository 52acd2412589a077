/*
 * Round-trips an AttackID by storing its Guid as a string and parsing it back with the Guid string
 * constructor, after the base class's data. GetDependencies adds this writer to the base
 * dependency list.
 */
using System;
using System.Collections.Generic;
using Paris.Game.Attacks;
using Paris.Engine.BinaryContent;
using System.IO;

namespace ParisSerializer {
	public class AttackIDReadWriter : CollectionIDGuidIndexedReadWriter {
		public override string LinkedClass() {
			return typeof( Paris.Game.Attacks.AttackID ).AssemblyQualifiedName;
		}
		
		public override int VERSION {
			get {
				return 1369571371;
			}
		}
		
		public override void Read( BinaryReader reader, ref object obj ) {
			if( obj == null ) {
				obj = new Paris.Game.Attacks.AttackID(  );
			}
			base.Read( reader, ref obj );
			var target = (Paris.Game.Attacks.AttackID)obj;
			target.ID = new System.Guid(  reader.ReadString() );
		}
			
		public override void Write( BinaryWriter writer, object obj, Boolean writeType ) {
			base.Write( writer, obj, writeType );
			var source = (Paris.Game.Attacks.AttackID)obj;	
			// Guid.ToString() uses the 36-character hyphenated form of 8-4-4-4-12 hex digits,
			// which new Guid(string) parses back exactly.
			writer.Write( source.ID.ToString(  ) );
		}
		
		public override List<String> GetDependencies( object obj) {
			var target = (Paris.Game.Attacks.AttackID)obj;
			var dependencies = base.GetDependencies( obj );
			dependencies.Add( typeof( AttackIDReadWriter ).AssemblyQualifiedName );
			return dependencies;
		}
	}
}
