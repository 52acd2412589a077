/*
 * Serializes the CaptainAmerica actor by adding two fields to the end of the player record: an
 * Int32 energy regen amount and a float team-assisted damage bonus. Read and Write both call
 * PlayerReadWriter first, so these two values follow the inherited data in the stream.
 */
using System.Collections.Generic;
using System.IO;
using Paris.Engine;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
	public class CaptainAmericaReadWriter : PlayerReadWriter 
	{
		public override string LinkedClass()
		{
			return typeof(Paris.Game.Actor.CaptainAmerica).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return 2096301880;
			}
		}
		
		public override void Read(BinaryReader reader, ref object obj)
		{
		    if (obj == null) 
		    {
		        obj = new Paris.Game.Actor.CaptainAmerica();
		    }
		    base.Read(reader, ref obj);
			Paris.Game.Actor.CaptainAmerica t = (Paris.Game.Actor.CaptainAmerica)obj;
			// The order is an Int32 and then a Single, the same order Write uses. Swapping one
			// side without the other would reinterpret the bytes of both values.
			t.MoralePassiveEnergyRegenAmount = reader.ReadInt32();
			t.MoralePassiveTeamAssistedAdditionalDamage = reader.ReadSingle();
		}
		
		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			 base.Write(writer, obj, writeType);
			Paris.Game.Actor.CaptainAmerica t = (Paris.Game.Actor.CaptainAmerica)obj;
			writer.Write(t.MoralePassiveEnergyRegenAmount);
			writer.Write(t.MoralePassiveTeamAssistedAdditionalDamage);
		}
		
		public override List<string> GetDependencies(object obj)
		{
			Paris.Game.Actor.CaptainAmerica t = (Paris.Game.Actor.CaptainAmerica)obj;
		    List<string> dependencies = base.GetDependencies(obj);
			// Adds this read-writer's type name after the list the base chain built.
			dependencies.Add(typeof(CaptainAmericaReadWriter).AssemblyQualifiedName);
		    return dependencies;
		}
	}
}
