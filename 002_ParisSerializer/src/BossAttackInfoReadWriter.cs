/*
 * Adds two fields to the CharacterAttackInfo layout for BossAttackInfo: DelayNextAttack as a float
 * and RequireRepositionHop as a bool. These 5 bytes follow the inherited AttackID.
 */
using System.Collections.Generic;
using System.IO;
using Paris.Engine.BinaryContent;
using Paris.Game.Data;



namespace ParisSerializer
{
	public class BossAttackInfoReadWriter : CharacterAttackInfoReadWriter
	{
		#region BinaryReadWriter Implementation

		public override string LinkedClass()
		{
			return typeof(BossAttackInfo).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get { return -2095998573; }
		}

		/// <summary>
		/// The BossAttackInfo is created before base.Read, so CharacterAttackInfoReadWriter sees a
		/// non-null obj. It fills AttackID into this same instance instead of making a plain
		/// CharacterAttackInfo.
		/// </summary>
		public override void Read(BinaryReader reader,ref object obj)
		{
			if (obj == null) 
			{
				obj = new BossAttackInfo();
			}

			base.Read(reader,ref obj);
			BossAttackInfo write_obj = ((BossAttackInfo)obj);
			write_obj.DelayNextAttack = reader.ReadSingle();
			write_obj.RequireRepositionHop = reader.ReadBoolean();
			
		}

		public override void Write(BinaryWriter writer,object obj,bool writeType)
		{
			base.Write(writer,obj,writeType);
			BossAttackInfo write_obj = ((BossAttackInfo)obj);
			writer.Write(write_obj.DelayNextAttack);
			writer.Write(write_obj.RequireRepositionHop);
			
		}

		/// <summary>
		/// Chains through CharacterAttackInfoReadWriter, so the list holds both read-writers' names
		/// and whatever their base adds.
		/// </summary>
		public override List<string> GetDependencies(object obj)
		{
			BossAttackInfo read_obj = (BossAttackInfo)obj;
			List<string> dependencies = base.GetDependencies(obj); // Parent Class Dependencies
			dependencies.Add(typeof(BossAttackInfoReadWriter).AssemblyQualifiedName);
			
			return dependencies;
		}

		

		#endregion
	}
}
