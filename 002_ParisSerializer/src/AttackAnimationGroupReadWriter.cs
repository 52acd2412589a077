/*
 * Converts an AttackAnimationGroup to and from a binary stream. Write emits the base data first,
 * then three animation IDs through the content manager, then a float, an int and the loop setting
 * as an int. Read consumes them in exactly that order. GetDependencies adds this writer and the
 * loop-setting enum type to the base list. Any field added to one method must be added at the same
 * position in the other.
 */
using System;
using System.Collections.Generic;
using Paris.Engine.Graphics.Animations;
using Paris.Game.Attacks;
using Paris.Engine.BinaryContent;
using System.IO;

namespace ParisSerializer {
	public class AttackAnimationGroupReadWriter : BinaryReadWriter {
		public override string LinkedClass() {
			return typeof( Paris.Game.Attacks.AttackAnimationGroup ).AssemblyQualifiedName;
		}
		
		public override int VERSION {
			get {
				return 1338614472;
			}
		}
		
		public override void Read( BinaryReader reader, ref object obj ) {
			if( obj == null ) {
				// A fresh group is created only when the caller passes none; otherwise the
				// existing instance is filled in place.
				obj = new Paris.Game.Attacks.AttackAnimationGroup(  );
			}
			base.Read( reader, ref obj );
			var target = (Paris.Game.Attacks.AttackAnimationGroup)obj;
			// The three IDs are nested objects read back through the shared content manager and
			// cast, so their encoding is whatever that manager wrote for them.
			target.AnimLoop = (Paris.Engine.Graphics.Animations.AnimationID) BinaryContentManager.Singleton.Read( reader );
			target.AnimRecovery = (Paris.Engine.Graphics.Animations.AnimationID) BinaryContentManager.Singleton.Read( reader );
			target.AnimStart = (Paris.Engine.Graphics.Animations.AnimationID) BinaryContentManager.Singleton.Read( reader );
			target.LoopDuration = reader.ReadSingle(  );
			target.LoopRepeatCount = reader.ReadInt32(  );
			// The loop setting travels as its underlying Int32, and the cast accepts any stored
			// value, whether or not it is defined.
			target.LoopSetting = (Paris.Game.Attacks.AttackAnimationGroup.LoopSettingType) reader.ReadInt32(  );
		}
			
		public override void Write( BinaryWriter writer, object obj, Boolean writeType ) {
			base.Write( writer, obj, writeType );
			var source = (Paris.Game.Attacks.AttackAnimationGroup)obj;	
			BinaryContentManager.Singleton.Save( writer,source.AnimLoop,null );
			BinaryContentManager.Singleton.Save( writer,source.AnimRecovery,null );
			BinaryContentManager.Singleton.Save( writer,source.AnimStart,null );
			writer.Write( source.LoopDuration );
			writer.Write( source.LoopRepeatCount );
			writer.Write( (int)source.LoopSetting );
		}
		
		public override List<String> GetDependencies( object obj) {
			var target = (Paris.Game.Attacks.AttackAnimationGroup)obj;
			var dependencies = base.GetDependencies( obj );
			dependencies.Add( typeof( AttackAnimationGroupReadWriter ).AssemblyQualifiedName );
			dependencies.Add( typeof( Paris.Game.Attacks.AttackAnimationGroup.LoopSettingType ).AssemblyQualifiedName );
			return dependencies;
		}
	}
}
