/*
 * Handles StageID entirely through CollectionIDStringIndexedReadWriter. Read only makes sure an
 * instance exists before the base fills it, and Write adds nothing after the base, so the stream
 * matches the base layout.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using Paris.Engine;
using Paris.Engine.Stages;
using Paris.Engine.BinaryContent;



namespace ParisSerializer
{
	public class StageIDReadWriter : CollectionIDStringIndexedReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(StageID).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return -98936793;
			}
		}

		public override void Read(BinaryReader reader, ref Object obj)
		{
		if (obj == null) { obj = new StageID(); }
			base.Read(reader, ref obj);
			var o = (StageID)obj;
		}

		public override void Write(BinaryWriter writer, Object obj, Boolean writeType)
		{
			base.Write(writer, obj, writeType);
			var o = (StageID)obj;
		}

		public override List<String> GetDependencies(Object obj)
		{
			var o = (StageID)obj;
			List<String> dependencies = base.GetDependencies(obj);
			// The dependency list is the base list plus this read-writer's assembly-qualified
			// name.
			dependencies.Add(typeof(StageIDReadWriter).AssemblyQualifiedName);
			return dependencies;
		}
	}
}
