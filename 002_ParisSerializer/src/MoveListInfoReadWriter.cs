/*
 * Round-trips a MoveListInfo by storing its three localisation IDs as strings, in the order
 * Button, ExtraInfo, Name, after the base class's data. Reading wraps each string in a new LocID,
 * so only the ID string of each survives the round trip.
 */
using System;
using System.Collections.Generic;
using Paris.Engine.Localisation;
using Paris.Engine.BinaryContent;
using System.IO;
using Paris.Game.Menu;

namespace ParisSerializer {
	public class MoveListInfoReadWriter : BinaryReadWriter {
		public override string LinkedClass() {
			return typeof( Paris.Game.Menu.MoveListInfo ).AssemblyQualifiedName;
		}
		
		public override int VERSION {
			get {
				return -179802735;
			}
		}
		
		public override void Read( BinaryReader reader, ref object obj ) {
			if( obj == null ) {
				obj = new Paris.Game.Menu.MoveListInfo(  );
			}
			base.Read( reader, ref obj );
			var target = (Paris.Game.Menu.MoveListInfo)obj;
			// These three reads must match the order of the writes below, or the labels end up
			// swapped.
			target.Button = new Paris.Engine.Localisation.LocID( reader.ReadString(  ) );
			target.ExtraInfo = new Paris.Engine.Localisation.LocID( reader.ReadString(  ) );
			target.Name = new Paris.Engine.Localisation.LocID( reader.ReadString(  ) );
		}
			
		public override void Write( BinaryWriter writer, object obj, Boolean writeType ) {
			base.Write( writer, obj, writeType );
			var source = (Paris.Game.Menu.MoveListInfo)obj;	
			// Only the ID string of each LocID is written.
			writer.Write( source.Button.ID );
			writer.Write( source.ExtraInfo.ID );
			writer.Write( source.Name.ID );
		}
		
		public override List<String> GetDependencies( object obj) {
			var target = (Paris.Game.Menu.MoveListInfo)obj;
			var dependencies = base.GetDependencies( obj );
			// Adds only this writer to the base dependency list.
			dependencies.Add( typeof( MoveListInfoReadWriter ).AssemblyQualifiedName );
			return dependencies;
		}
	}
}
