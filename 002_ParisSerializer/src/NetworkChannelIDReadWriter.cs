/*
 * Serializes NetworkChannelID on top of CollectionIDStringIndexedReadWriter, adding only its ID
 * string after the base fields. Read creates a fresh instance when handed null and fills it in the
 * same order Write used.
 */
using System;
using System.IO;
using System.Collections.Generic;


using Paris.Engine;
using Paris.Engine.Stages;
using Paris.Engine.Networking;
using Paris.Engine.BinaryContent;



namespace ParisSerializer
{
	public class NetworkChannelIDReadWriter : CollectionIDStringIndexedReadWriter
	{
		public override string LinkedClass()
		{
			return typeof(NetworkChannelID).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return -1345427714;
			}
		}

		public override void Read(BinaryReader reader, ref Object obj)
		{
		if (obj == null) { obj = new NetworkChannelID(); }
			base.Read(reader, ref obj);
			var o = (NetworkChannelID)obj;
			o.ID = reader.ReadString();
		}

		public override void Write(BinaryWriter writer, Object obj, Boolean writeType)
		{
			base.Write(writer, obj, writeType);
			var o = (NetworkChannelID)obj;
			// A null ID is written as an empty string, so after a round trip ID is "" rather than
			// null.
			writer.Write(o.ID == null ? "" : o.ID);
		}

		public override List<String> GetDependencies(Object obj)
		{
			var o = (NetworkChannelID)obj;
			List<String> dependencies = base.GetDependencies(obj);
			dependencies.Add(typeof(NetworkChannelIDReadWriter).AssemblyQualifiedName);
			return dependencies;
		}
	}
}
