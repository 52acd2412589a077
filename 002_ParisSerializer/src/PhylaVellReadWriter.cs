/*
 * Serializes the PhylaVell actor by appending two values to the player record: an Int32 focus
 * bonus and a float trigger time, in that order.
 */
using System.Collections.Generic;
using System.IO;
using Paris.Engine;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
	public class PhylaVellReadWriter : PlayerReadWriter 
	{
		public override string LinkedClass()
		{
			return typeof(Paris.Game.Actor.PhylaVell).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return 1788026114;
			}
		}
		
		public override void Read(BinaryReader reader, ref object obj)
		{
		    if (obj == null) 
		    {
		        obj = new Paris.Game.Actor.PhylaVell();
		    }
		    base.Read(reader, ref obj);
			Paris.Game.Actor.PhylaVell t = (Paris.Game.Actor.PhylaVell)obj;
			// The order is an Int32 and then a Single, mirroring Write. Reading them the other way
			// round would reinterpret the raw bytes of each.
			t.CosmicAbsorptionFocusBonus = reader.ReadInt32();
			t.FollowUpPowerAttackTriggerTime = reader.ReadSingle();
		}
		
		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			 base.Write(writer, obj, writeType);
			Paris.Game.Actor.PhylaVell t = (Paris.Game.Actor.PhylaVell)obj;
			writer.Write(t.CosmicAbsorptionFocusBonus);
			writer.Write(t.FollowUpPowerAttackTriggerTime);
		}
		
		public override List<string> GetDependencies(object obj)
		{
			Paris.Game.Actor.PhylaVell t = (Paris.Game.Actor.PhylaVell)obj;
		    List<string> dependencies = base.GetDependencies(obj);
			// Extends the base dependency list with this read-writer's own type name.
			dependencies.Add(typeof(PhylaVellReadWriter).AssemblyQualifiedName);
		    return dependencies;
		}
	}
}
