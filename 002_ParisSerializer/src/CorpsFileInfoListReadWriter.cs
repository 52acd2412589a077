/*
 * Saves a CorpsFileInfoList as an Int32 count followed by each element through the content
 * manager. It rebuilds the list by reading that many elements back and adding them in stream
 * order. The list is counted and indexed directly, and its elements come after the base
 * BinaryReadWriter data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Paris.Engine.BinaryContent;
using Paris.Game.Data;



namespace ParisSerializer
{
	public class CorpsFileInfoListReadWriter : BinaryReadWriter
	{
		#region BinaryReadWriter Implementation

		public override string LinkedClass()
		{
			return typeof(CorpsFileInfoList).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get { return -739388871; }
		}

		public override void Read(BinaryReader reader,ref object obj)
		{
			if (obj == null) 
			{
				obj = new CorpsFileInfoList();
			}

			base.Read(reader,ref obj);
			CorpsFileInfoList write_obj = ((CorpsFileInfoList)obj);
			// A list of three entries is read as the count 3 followed by three content-manager
			// reads. Each result is cast to CorpsFileInfo, a cast that also accepts subclasses
			// such as CharacterCorpsFileInfo.
			int write_obj_count = reader.ReadInt32();
			for (int i = 0; i < write_obj_count; ++i)
			{
				CorpsFileInfo write_obj_new_item = (CorpsFileInfo)BinaryContentManager.Singleton.Read(reader);
				// Entries are appended to any the list already holds. The list is not cleared
				// first.
				write_obj.Add(write_obj_new_item);
			}
			
		}

		public override void Write(BinaryWriter writer,object obj,bool writeType)
		{
			base.Write(writer,obj,writeType);
			CorpsFileInfoList write_obj = ((CorpsFileInfoList)obj);
			// The count is written first so Read knows how many elements follow.
			writer.Write(write_obj.Count);
			for (int i = 0; i < write_obj.Count; ++i)
				{
					BinaryContentManager.Singleton.Save(writer,write_obj[i],null);
				}
			
		}

		public override List<string> GetDependencies(object obj)
		{
			CorpsFileInfoList read_obj = (CorpsFileInfoList)obj;
			List<string> dependencies = base.GetDependencies(obj); // Parent Class Dependencies
			dependencies.Add(typeof(CorpsFileInfoListReadWriter).AssemblyQualifiedName);
			
			return dependencies;
		}

		

		#endregion
	}
}
