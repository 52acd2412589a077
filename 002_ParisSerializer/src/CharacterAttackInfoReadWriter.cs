/*
 * Serializes CharacterAttackInfo's one field, AttackID, after the base BinaryReadWriter data by
 * handing it to the content manager. BossAttackInfoReadWriter and EnemyAttackInfoListReadWriter
 * build on this layout.
 */
using System.Collections.Generic;
using System.IO;
using Paris.Engine.BinaryContent;
using Paris.Game.Data;



namespace ParisSerializer
{
	public class CharacterAttackInfoReadWriter : BinaryReadWriter
	{
		#region BinaryReadWriter Implementation

		public override string LinkedClass()
		{
			return typeof(CharacterAttackInfo).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get { return 605926133; }
		}

		/// <summary>
		/// Makes a CharacterAttackInfo only when no instance was passed. An object a subclass
		/// created first, such as a BossAttackInfo, keeps its type.
		/// </summary>
		public override void Read(BinaryReader reader,ref object obj)
		{
			if (obj == null) 
			{
				obj = new CharacterAttackInfo();
			}

			base.Read(reader,ref obj);
			CharacterAttackInfo write_obj = ((CharacterAttackInfo)obj);
			// The cast throws InvalidCastException if the content manager returns something other
			// than an AttackID at this point in the stream.
			write_obj.AttackID = (Paris.Game.Attacks.AttackID)BinaryContentManager.Singleton.Read(reader);
			
		}

		public override void Write(BinaryWriter writer,object obj,bool writeType)
		{
			base.Write(writer,obj,writeType);
			CharacterAttackInfo write_obj = ((CharacterAttackInfo)obj);
			BinaryContentManager.Singleton.Save(writer, write_obj.AttackID,null);
			
		}

		public override List<string> GetDependencies(object obj)
		{
			CharacterAttackInfo read_obj = (CharacterAttackInfo)obj;
			List<string> dependencies = base.GetDependencies(obj); // Parent Class Dependencies
			dependencies.Add(typeof(CharacterAttackInfoReadWriter).AssemblyQualifiedName);
			
			return dependencies;
		}

		

		#endregion
	}
}
