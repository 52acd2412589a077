/*
 * Serializes the Phoenix actor as the inherited player record followed by one float, PullSpeed.
 * PullSpeed is written last and read last.
 */
using System.Collections.Generic;
using System.IO;
using Paris.Engine;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
	public class PhoenixReadWriter : PlayerReadWriter 
	{
		public override string LinkedClass()
		{
			return typeof(Paris.Game.Actor.Phoenix).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return -1607363083;
			}
		}
		
		public override void Read(BinaryReader reader, ref object obj)
		{
		    if (obj == null) 
		    {
		        // Creating the Phoenix here, before base.Read, lets the base read-writers fill an
		        // object of the right type instead of building a plain Player.
		        obj = new Paris.Game.Actor.Phoenix();
		    }
		    base.Read(reader, ref obj);
			Paris.Game.Actor.Phoenix t = (Paris.Game.Actor.Phoenix)obj;
			t.PullSpeed = reader.ReadSingle();
		}
		
		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			 base.Write(writer, obj, writeType);
			Paris.Game.Actor.Phoenix t = (Paris.Game.Actor.Phoenix)obj;
			writer.Write(t.PullSpeed);
		}
		
		public override List<string> GetDependencies(object obj)
		{
			Paris.Game.Actor.Phoenix t = (Paris.Game.Actor.Phoenix)obj;
		    List<string> dependencies = base.GetDependencies(obj);
			// Appends this read-writer's name to the names collected by the base chain.
			dependencies.Add(typeof(PhoenixReadWriter).AssemblyQualifiedName);
		    return dependencies;
		}
	}
}
