/*
 * Handles RoomEntrance entirely through GameObject2dReadWriter. Read and Write add no fields of
 * their own, so the stream holds exactly the base layout.
 */
using System;
using System.IO;
using System.Collections.Generic;


using Paris.Engine;
using Paris.Engine.Stages;
using Paris.Engine.BinaryContent;



namespace ParisSerializer
{
	public class RoomEntranceReadWriter : GameObject2dReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(RoomEntrance).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return -510287682;
			}
		}

		public override void Read(BinaryReader reader, ref Object obj)
		{
		if (obj == null) { obj = new RoomEntrance(); }
			base.Read(reader, ref obj);
			var o = (RoomEntrance)obj;
		}

		public override void Write(BinaryWriter writer, Object obj, Boolean writeType)
		{
			base.Write(writer, obj, writeType);
			var o = (RoomEntrance)obj;
		}

		public override List<String> GetDependencies(Object obj)
		{
			var o = (RoomEntrance)obj;
			List<String> dependencies = base.GetDependencies(obj);
			// Only the dependency list differs from the base: it gains this read-writer's
			// assembly-qualified name after the base entries.
			dependencies.Add(typeof(RoomEntranceReadWriter).AssemblyQualifiedName);
			return dependencies;
		}
	}
}
