/*
 * Serializes the BlackPanther actor as a binary record. The inherited player fields come first,
 * through PlayerReadWriter, and then one float, SonicCounterAdditionalDamage, is appended. Read
 * and Write must keep that float in the same last position.
 */
using System.Collections.Generic;
using System.IO;
using Paris.Engine;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
	public class BlackPantherReadWriter : PlayerReadWriter 
	{
		public override string LinkedClass()
		{
			return typeof(Paris.Game.Actor.BlackPanther).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return 1741575743;
			}
		}
		
		public override void Read(BinaryReader reader, ref object obj)
		{
		    if (obj == null) 
		    {
		        // A null target asks for a new instance. Building the BlackPanther here means
		        // base.Read gets a non-null object and fills this one instead of creating a plain
		        // Player.
		        obj = new Paris.Game.Actor.BlackPanther();
		    }
		    base.Read(reader, ref obj);
			Paris.Game.Actor.BlackPanther t = (Paris.Game.Actor.BlackPanther)obj;
			t.SonicCounterAdditionalDamage = reader.ReadSingle();
		}
		
		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			 base.Write(writer, obj, writeType);
			Paris.Game.Actor.BlackPanther t = (Paris.Game.Actor.BlackPanther)obj;
			writer.Write(t.SonicCounterAdditionalDamage);
		}
		
		public override List<string> GetDependencies(object obj)
		{
			Paris.Game.Actor.BlackPanther t = (Paris.Game.Actor.BlackPanther)obj;
		    List<string> dependencies = base.GetDependencies(obj);
			// The entry is appended after the names the base chain returned, so each read-writer
			// level adds its own name.
			dependencies.Add(typeof(BlackPantherReadWriter).AssemblyQualifiedName);
		    return dependencies;
		}
	}
}
