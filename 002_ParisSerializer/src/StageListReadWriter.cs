/*
 * Serializes StageList as an Int32 count followed by each StageData entry. Every entry is written
 * and read through BinaryContentManager.Singleton rather than inline.
 */
using System;
using System.IO;
using System.Collections.Generic;


using Paris.Engine;
using Paris.Engine.Stages;
using Paris.Engine.BinaryContent;



namespace ParisSerializer
{
	public class StageListReadWriter : BinaryReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(StageList).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return -812735892;
			}
		}

		public override void Read(BinaryReader reader, ref Object obj)
		{
		if (obj == null) { obj = new StageList(); }
			base.Read(reader, ref obj);
			var o = (StageList)obj;
			Int32 len_items = reader.ReadInt32();
			// Each item read is cast to StageData and appended to Items. A count of 0 leaves Items
			// as it was.
			for (int i = 0; i < len_items; i++) { StageData tmp = (StageData)BinaryContentManager.Singleton.Read(reader);
			o.Items.Add(tmp);  }
		}

		public override void Write(BinaryWriter writer, Object obj, Boolean writeType)
		{
			base.Write(writer, obj, writeType);
			var o = (StageList)obj;
			writer.Write(o.Items.Count);
			// The count written first must equal the number of Save calls, since Read loops
			// exactly that many times.
			for (int i = 0; i < o.Items.Count; i++) { BinaryContentManager.Singleton.Save(writer, o.Items[i]); }
		}

		public override List<String> GetDependencies(Object obj)
		{
			var o = (StageList)obj;
			List<String> dependencies = base.GetDependencies(obj);
			dependencies.Add(typeof(StageListReadWriter).AssemblyQualifiedName);
			return dependencies;
		}
	}
}
