/*
 * Serializes an AttackList as a 32-bit item count followed by each AttackStats entry saved through
 * the content manager, and reads the same layout back. The base class's data always comes before
 * the count.
 */
using System;
using System.Collections.Generic;
using Paris.Game.Attacks;
using Paris.Engine.BinaryContent;
using System.IO;

namespace ParisSerializer {
	public class AttackListReadWriter : BinaryReadWriter {
		public override string LinkedClass() {
			return typeof( Paris.Game.Attacks.AttackList ).AssemblyQualifiedName;
		}
		
		public override int VERSION {
			get {
				return -812735892;
			}
		}
		
		public override void Read( BinaryReader reader, ref object obj ) {
			if( obj == null ) {
				obj = new Paris.Game.Attacks.AttackList(  );
			}
			base.Read( reader, ref obj );
			var target = (Paris.Game.Attacks.AttackList)obj;
			int listSize = reader.ReadInt32(  );
			// Items are appended to whatever the list already holds. With a count of 0, nothing is
			// read after the prefix.
			for(int i_ = 0; i_ < listSize; i_++ ) {
				var item = (Paris.Game.Attacks.AttackStats) BinaryContentManager.Singleton.Read( reader  );
				target.Items.Add( item );
			}
		}
			
		public override void Write( BinaryWriter writer, object obj, Boolean writeType ) {
			base.Write( writer, obj, writeType );
			var source = (Paris.Game.Attacks.AttackList)obj;	
			// The count must be written before the items so Read knows how many nested objects to
			// consume; for example, 3 is followed by three entries.
			writer.Write ( source.Items.Count );
			for( int i_=0; i_ < source.Items.Count; i_++ ) {
				BinaryContentManager.Singleton.Save( writer, source.Items[i_], null );
			}
		}
		
		public override List<String> GetDependencies( object obj) {
			var target = (Paris.Game.Attacks.AttackList)obj;
			var dependencies = base.GetDependencies( obj );
			dependencies.Add( typeof( AttackListReadWriter ).AssemblyQualifiedName );
			return dependencies;
		}
	}
}
