/*
 * Saves an EnemyAttackInfoList as an Int32 count followed by each attack info through the content
 * manager. It rebuilds the list by reading that many objects back in order. Each element is
 * handled as a CharacterAttackInfo, a type that also covers BossAttackInfo entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Paris.Engine.BinaryContent;
using Paris.Game.Data;



namespace ParisSerializer
{
	public class EnemyAttackInfoListReadWriter : BinaryReadWriter
	{
		#region BinaryReadWriter Implementation

		public override string LinkedClass()
		{
			return typeof(EnemyAttackInfoList).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get { return -1108791567; }
		}

		public override void Read(BinaryReader reader,ref object obj)
		{
			if (obj == null) 
			{
				obj = new EnemyAttackInfoList();
			}

			base.Read(reader,ref obj);
			EnemyAttackInfoList write_obj = ((EnemyAttackInfoList)obj);
			// For a count of two, the loop makes two content-manager reads. Each result is cast to
			// CharacterAttackInfo, and the cast throws if the object is of another type.
			int write_obj_count = reader.ReadInt32();
			for (int i = 0; i < write_obj_count; ++i)
			{
				CharacterAttackInfo write_obj_new_item = (CharacterAttackInfo)BinaryContentManager.Singleton.Read(reader);
				// Appends to the list without clearing it, so a passed-in list keeps its existing
				// entries ahead of the loaded ones.
				write_obj.Add(write_obj_new_item);
			}
			
		}

		public override void Write(BinaryWriter writer,object obj,bool writeType)
		{
			base.Write(writer,obj,writeType);
			EnemyAttackInfoList write_obj = ((EnemyAttackInfoList)obj);
			// The count goes first so Read knows how many elements to read back.
			writer.Write(write_obj.Count);
			for (int i = 0; i < write_obj.Count; ++i)
				{
					BinaryContentManager.Singleton.Save(writer,write_obj[i],null);
				}
			
		}

		public override List<string> GetDependencies(object obj)
		{
			EnemyAttackInfoList read_obj = (EnemyAttackInfoList)obj;
			List<string> dependencies = base.GetDependencies(obj); // Parent Class Dependencies
			dependencies.Add(typeof(EnemyAttackInfoListReadWriter).AssemblyQualifiedName);
			
			return dependencies;
		}

		

		#endregion
	}
}
